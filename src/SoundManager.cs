/*
 * Plays five clips as one-shots on the AudioSource of its own object, but only after
 * SetSoundsEnabled(true); until then every Play call does nothing. The first SoundManager to wake
 * becomes Instance, and later copies never replace it.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds on its AudioSource. Sounds start off; the logo turns them on when it goes.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip collectKeySound;
    public AudioClip winPopupSound;
    public AudioClip losePopupSound;
    public AudioClip chestWinSound;
    public AudioClip buttonSound;

    private AudioSource audioSource;
    private bool soundsEnabled;

    private static SoundManager instance;

    public static SoundManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Read outside the instance check, so each copy takes the AudioSource of its own object.
        audioSource = GetComponent<AudioSource>();
    }

    public void SetSoundsEnabled(bool enabled)
    {
        soundsEnabled = enabled;
    }

    public void PlayCollectKeyEffectSound()
    {
        PlaySound(collectKeySound);
    }

    public void PlayWinPopupSound()
    {
        PlaySound(winPopupSound);
    }

    public void PlayLosePopupSound()
    {
        PlaySound(losePopupSound);
    }

    public void PlayChestWinSound()
    {
        PlaySound(chestWinSound);
    }

    public void PlayButtonSound()
    {
        PlaySound(buttonSound);
    }

    private void PlaySound(AudioClip clip)
    {
        if (soundsEnabled)
        {
            // PlayOneShot lets clips overlap without stopping one already playing.
            audioSource.PlayOneShot(clip);
        }
    }
}

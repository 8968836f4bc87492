/*
 * Plays the logo animation only for the first LogoController started in the process, tracked by a
 * static flag; every later one hides itself straight away.
 */
using UnityEngine;

public class LogoController : MonoBehaviour
{
    private Animator animator;

    private static bool showLogo;

    private void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        if (!showLogo)
        {
            animator.SetBool("showLogo", true);
            showLogo = true;
        }
        else
        {
            disableLogo();
        }
    }

    private void OnDisable()
    {
        // Sound is re-enabled whenever the logo object is disabled, including the immediate hide
        // in Start.
        SoundManager.Instance.SetSoundsEnabled(true);
    }

    public void disableLogo()
    {
        gameObject.SetActive(false);
    }
}

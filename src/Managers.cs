using GooglePlayGames;
using UnityEngine;

/// <summary>
/// The start. On the Menu scene's managers object, after the managers: keeps the object across scenes,
/// initialises the managers in order and signs the player in. A managers object of a later Menu load
/// destroys itself, so the first one stays.
/// </summary>
public class Managers : MonoBehaviour
{
    private static Managers instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        UserManager.Instance.Init();
        LevelsManager.Instance.Init();
        CurrentLevelManager.Instance.Init();
        KeysManager.Instance.Init();
        GoogleMobileAdsManager.Instance.Init();
        IAPManager.Instance.Init();

        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Authenticate: " + success);
        });
    }
}

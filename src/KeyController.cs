/*
 * A collectible key. It hides itself and its siblings if the level's chest is already open;
 * otherwise, on contact with the player, it updates the key UI, plays its hide animation and
 * removes its shadow.
 */
using UnityEngine;

public class KeyController : MonoBehaviour
{
    public GameObject shadow;



    void Start()
    {
        PlayerSave playerSave = UserManager.Instance.GetPlayerSave();
        int currentLevel = playerSave.GetCurrentLevel();
        LevelInfo levelInfo = playerSave.GetAllLevels()[currentLevel];

        if(levelInfo.chestOpened) {
            // Collects the parent and every active descendant, including this key, and deactivates
            // them all.
            foreach(Transform tr in gameObject.transform.parent.GetComponentsInChildren<Transform>())
            {
                tr.gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            SoundManager.Instance.PlayCollectKeyEffectSound();
            KeysManager.Instance.ActivateNewKeyOnUI();
            // Once it is no longer a trigger, later contact with the player raises no more trigger
            // events, so the key is counted only once.
            gameObject.GetComponent<Collider>().isTrigger = false;
            gameObject.GetComponent<Animator>().SetBool("hide", true);
            Destroy(shadow, 0.5f);
        }

    }
}

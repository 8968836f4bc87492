/*
 * Handles the player reaching a level's exit trigger. OnTriggerEnter blocks the UI, counts the win
 * and starts FinishLevel. FinishLevel plays the finish animation, hides the player and records
 * progress: UpdateLevelInfo stores the collected keys and unlocks the next level, coins are
 * flushed, and the score is sent to the Play Games leaderboard. It then opens the chest reward
 * scene if keys were collected and the chest is still closed; otherwise it shows the finish panel
 * and saves. Level data is read and changed through UserManager's shared PlayerSave, with its
 * current level used as an index into the level list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Exit : MonoBehaviour
{
    private const string LeaderboardId = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Chest reward scene, shown instead of the finish panel when at least one key was collected.
    /// </summary>
    public GameObject winBoxScene;
    /// <summary>
    /// Cube inside the chest; its material and mesh are replaced with the gifted model when every
    /// key was collected.
    /// </summary>
    public GameObject innerCube;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The UI is blocked before the coroutine starts, and only the finish-panel branch of
            // FinishLevel unblocks it again.
            GlobalBlocker.Instance.BlockUI();
            CurrentLevelManager.Instance.IncrementWinCount();
            StartCoroutine(FinishLevel(other));
        }

    }

    public IEnumerator FinishLevel(Collider other)
    {
        PlayerNewController controller = other.GetComponent<PlayerNewController>();
        controller.rotatingSpeed = 0;
        other.GetComponent<Animator>().SetBool("isFinish", true);
        // The half-second wait lets the isFinish animation play before the player object is
        // deactivated.
        yield return new WaitForSeconds(0.5f);
        other.gameObject.SetActive(false);

        // This must run before GetCurrentLevelInfo is checked below, because it copies the key
        // count from KeysManager into collectedKeys.
        UpdateLevelInfo();
        CurrentLevelManager.Instance.FlushCoins();
        RecordToLeaderBoard();

        PlayerSave playerSave = UserManager.Instance.GetPlayerSave();
        LevelInfo levelInfo = GetCurrentLevelInfo();
        if (!levelInfo.chestOpened && levelInfo.collectedKeys > 0)
        {
            // When every key is collected, the last level grants the king cube. Other levels grant
            // the next model only if orderNumber is not a multiple of 3, so orderNumber 4 adds a
            // model and 6 adds none. In both cases the inner cube still shows GetNewModelShopCube.
            if (levelInfo.collectedKeys == levelInfo.keysCount)
            {
                if (playerSave.GetCurrentLevel() == playerSave.GetAllLevels().Count)
                {
                    UserManager.Instance.AddKingCubeModel();
                }
                else if (levelInfo.orderNumber % 3 != 0)
                {
                    UserManager.Instance.AddNewNextModel();
                }

                GameObject cubeModelGift = PlayerResourcesManager.Instance.GetNewModelShopCube();
                innerCube.GetComponent<Renderer>().material = cubeModelGift.GetComponentInChildren<Renderer>().sharedMaterial;
                innerCube.GetComponent<MeshFilter>().mesh = cubeModelGift.GetComponentInChildren<MeshFilter>().sharedMesh;
            }

            // The chest scene appears even if only some keys were collected, and this branch does
            // not unblock the UI.
            winBoxScene.SetActive(true);
            SoundManager.Instance.PlayChestWinSound();
        }
        else
        {
            ShowFinishPanel();
            UserManager.Instance.SavePlayer();
            GlobalBlocker.Instance.UnBlockUI();
            SoundManager.Instance.PlayWinPopupSound();
            GoogleMobileAdsManager.Instance.ShowRewardVideoByPeriod();
        }

        // The banner is requested after either branch.
        GoogleMobileAdsManager.Instance.RequestBannerAndShow();
    }

    private void ShowFinishPanel()
    {
        GameObject finishPanel = CurrentLevelManager.Instance.GetFinishPanel();
        finishPanel.SetActive(true);

        UIParallelAnimation parallelUI = finishPanel.GetComponentInChildren<UIParallelAnimation>();
        parallelUI.Play();

        UIFixedAnimation[] fixedAnimationButtons = finishPanel.GetComponentsInChildren<UIFixedAnimation>();
        foreach (var anim in fixedAnimationButtons)
        {
            anim.Play();
        }
    }

    private void UpdateLevelInfo()
    {
        PlayerSave playerSave = UserManager.Instance.GetPlayerSave();
        int currentLevel = playerSave.GetCurrentLevel();
        LevelInfo levelInfo = GetCurrentLevelInfo();
        levelInfo.collectedKeys = KeysManager.Instance.KeysCount();
        levelInfo.levelFinished = true;

        // When the level count equals the current level number, there is no following entry to
        // unlock.
        if (playerSave.GetAllLevels().Count == currentLevel)
        {
            return;
        }
        // Otherwise the entry after the current one is opened by clearing its closed flag.
        LevelInfo currentLevelInfo = playerSave.GetAllLevels()[currentLevel + 1];
        currentLevelInfo.closed = false;
    }

    private LevelInfo GetCurrentLevelInfo()
    {
        PlayerSave playerSave = UserManager.Instance.GetPlayerSave();
        int currentLevel = playerSave.GetCurrentLevel();
        // The current level number is used directly as the list index.
        LevelInfo currentLevelInfo = playerSave.GetAllLevels()[currentLevel];

        return currentLevelInfo;
    }

    public void RecordToLeaderBoard()
    {
        // Returns without doing anything when no user is signed in.
        if (!Social.localUser.authenticated)
        {
            return;
        }
        // Loads a single public all-time score centred on the player, so this level's coins can be
        // added to it.
        PlayGamesPlatform.Instance.LoadScores(LeaderboardId,
                                              LeaderboardStart.PlayerCentered,
                                              1,
                                              LeaderboardCollection.Public,
                                              LeaderboardTimeSpan.AllTime,
                                              (userData) =>
                                              {
                                                  if (userData.PlayerScore != null)
                                                  {
                                                      // Reports the stored score plus this level's coins;
                                                      // for example, a stored 1200 plus 50 coins reports
                                                      // 1250. Nothing is reported when the player has no
                                                      // score yet.
                                                      Social.ReportScore(CurrentLevelManager.Instance.GetCurrentLevelCoins() + userData.PlayerScore.value, LeaderboardId, (bool success) =>
                                                          {
                                                              if (success)
                                                              {
                                                                  Debug.Log("Update Score Success");
                                                              }
                                                              else
                                                              {
                                                                  Debug.Log("Update Score Fail");
                                                              }
                                                          });
                                                  }
                                              });

    }



}

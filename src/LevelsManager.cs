/*
 * Maps 1-based level numbers to the scene names in levels and keeps the save's level table in step
 * with that list. Init adds missing entries and renames existing ones. PickNextLevel moves forward
 * only when the next number exists and otherwise reloads the current level. LoadNewLevel saves the
 * player, resets CurrentLevelManager and KeysManager, and then loads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelsManager : MonoBehaviour, IManager
{
    public List<string> levels;
    public int levelsPerPage;

    private static LevelsManager instance;

    public static LevelsManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Init()
    {
        InitLevelsSave();
    }

    public void PickNextLevel()
    {
        PlayerSave playerSave = UserManager.Instance.GetPlayerSave();
        Dictionary<int, LevelInfo> allLevelsInfo = playerSave.GetAllLevels();
        int currentLevelNumber = playerSave.GetCurrentLevel();
        int nextLevelNumber = currentLevelNumber + 1;

        // Past the last level, the current level is loaded again.
        if (allLevelsInfo.ContainsKey(nextLevelNumber))
        {
            playerSave.SetCurrentLevel(nextLevelNumber);
            LoadNewLevel(nextLevelNumber, allLevelsInfo);
        }
        else
        {
            LoadNewLevel(currentLevelNumber, allLevelsInfo);
        }
    }

    public void LoadCurrentLevel()
    {
        PlayerSave playerSave = UserManager.Instance.GetPlayerSave();
        Dictionary<int, LevelInfo> allLevelsInfo = playerSave.GetAllLevels();
        int currentLevelNumber = playerSave.GetCurrentLevel();
        LoadNewLevel(currentLevelNumber, allLevelsInfo);
    }


    private void InitLevelsSave()
    {

        PlayerSave playerSave = UserManager.Instance.GetPlayerSave();
        Dictionary<int, LevelInfo> allLevelsInfo = playerSave.GetAllLevels();
        int newCurrentLevelNumber = playerSave.GetCurrentLevel();
        // A current level of 0 is treated as a new save and becomes level 1.
        newCurrentLevelNumber = newCurrentLevelNumber == 0 ? newCurrentLevelNumber + 1 : newCurrentLevelNumber;

        for (int i = 0; i < levels.Count; i++)
        {
            int levelNumber = i + 1;
            string levelName = levels[i];
            if (!allLevelsInfo.ContainsKey(levelNumber))
            {
                LevelInfo levelInfo = new LevelInfo();
                // Only newly created entries are opened, and only the one matching the current
                // level; existing entries keep their saved state.
                levelInfo.closed = levelNumber == newCurrentLevelNumber ? false : true;
                levelInfo.collectedKeys = 0;
                levelInfo.keysCount = 3;
                levelInfo.levelName = levelName;
                levelInfo.orderNumber = levelNumber;
                levelInfo.levelFinished = false;
                levelInfo.chestOpened = false;
                // With levelsPerPage 10, indices 0 to 9 go on page 0 and index 10 (level 11) goes
                // on page 1.
                levelInfo.levelsPage = i / levelsPerPage;
                allLevelsInfo[levelNumber] = levelInfo;
            }
            else
            {
                // Existing entries take their scene name from the list, so reordering the list
                // changes which scene a saved level number loads.
                allLevelsInfo[levelNumber].levelName = levelName;
            }
        }
        playerSave.SetCurrentLevel(newCurrentLevelNumber);
        playerSave.SetAllLevels(allLevelsInfo);
    }

    private void LoadNewLevel(int nextlevel, Dictionary<int, LevelInfo> allLevelsInfo)
    {
        UserManager.Instance.SavePlayer();
        // Must run before LoadScene: the managers' sceneLoaded handlers rely on the fresh
        // dictionary and key list these calls create.
        CurrentLevelManager.Instance.Init();
        KeysManager.Instance.Init();
        SceneManager.LoadScene(allLevelsInfo[nextlevel].levelName);
    }

}

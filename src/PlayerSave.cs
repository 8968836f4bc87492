/*
 * Holds the whole saved progress in public fields, which UserManager writes and reads as JSON;
 * changes here stay in memory until UserManager.SavePlayer runs. When a file is read, the field
 * initialisers run first, so a key missing from the JSON keeps its default. Levels are keyed by
 * int in allLevels.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress, written to a file by UserManager. A new save has the tutorial on, no coins
/// and model 0 owned and active.
/// </summary>
[Serializable]
public class PlayerSave
{
    public bool tutorial = true;
    public int coins;
    public List<int> playerModels = new List<int> { 0 };
    public int activePlayerModel;
    public int currentLevel;
    public Dictionary<int, LevelInfo> allLevels = new Dictionary<int, LevelInfo>();
    public bool noAds;

    public int GetCoins()
    {
        return coins;
    }

    public void IncreaseCoins(int value)
    {
        coins += value;
    }

    public void DecreaseCoins(int value)
    {
        // Subtracts without a floor, so a value above coins leaves a negative balance.
        coins -= value;
    }

    /// <summary>
    /// Duplicates are ignored and the order of first adding is kept: adding 2 to {0} gives {0, 2},
    /// and adding 2 again leaves it.
    /// </summary>
    public void AddPlayerModel(int model)
    {
        if (!playerModels.Contains(model))
        {
            playerModels.Add(model);
        }
    }

    public int GetActivePlayerModel()
    {
        return activePlayerModel;
    }

    public bool IsTutorial()
    {
        return tutorial;
    }

    public void SetTutorial(bool tutorial)
    {
        this.tutorial = tutorial;
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    public void SetCurrentLevel(int level)
    {
        currentLevel = level;
    }

    public Dictionary<int, LevelInfo> GetAllLevels()
    {
        return allLevels;
    }

    public void SetAllLevels(Dictionary<int, LevelInfo> levels)
    {
        allLevels = levels;
    }

    public bool GetNoAdsState()
    {
        return noAds;
    }

    public void NoAds()
    {
        noAds = true;
    }
}

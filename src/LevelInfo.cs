/*
 * One level's saved progress, kept in PlayerSave.allLevels and written with it as JSON.
 */
using System;

[Serializable]
public class LevelInfo
{
    public bool closed;
    public int collectedKeys;
    public int keysCount;
    public string levelName;
    public int orderNumber;
    public bool levelFinished;
    public bool chestOpened;
    public int levelsPage;
}

/*
 * Owns the single PlayerSave in memory. Init reads it from player.json under
 * Application.persistentDataPath, or starts a new one when the file is absent, and SavePlayer
 * writes all of it back. Changes made through GetPlayerSave, FlushCoins or the model methods stay
 * in memory until SavePlayer runs. Model grants record the model in the save and tell
 * CurrentLevelManager which model is new.
 */
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Loads and writes the player's save, a JSON file under Application.persistentDataPath.
/// </summary>
public class UserManager : MonoBehaviour, IManager
{
    /// <summary>
    /// IncludeFields is needed because PlayerSave and LevelInfo keep their data in public fields,
    /// which System.Text.Json otherwise skips.
    /// </summary>
    private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    private PlayerSave playerSave;

    private static UserManager instance;

    public static UserManager Instance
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
        if (File.Exists(GetSavePath()))
        {
            playerSave = JsonSerializer.Deserialize<PlayerSave>(File.ReadAllText(GetSavePath()), jsonOptions);
            Debug.Log("Player save loaded from " + GetSavePath());
        }
        else
        {
            playerSave = new PlayerSave();
            Debug.Log("New player save");
        }
    }

    public string GetSavePath()
    {
        return Path.Combine(Application.persistentDataPath, "player.json");
    }

    public PlayerSave GetPlayerSave()
    {
        return playerSave;
    }

    public void SavePlayer()
    {
        // The folder is created first because WriteAllText throws when the directory is missing;
        // CreateDirectory does nothing when it already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetSavePath(), JsonSerializer.Serialize(playerSave, jsonOptions));
    }

    public void FlushCoins(int coins)
    {
        playerSave.IncreaseCoins(coins);
    }

    public bool IsModelExist(int model)
    {
        return playerSave.playerModels.Contains(model);
    }

    /// <summary>
    /// Gives the lowest model not yet owned, the king cube aside; nothing when all are owned.
    /// </summary>
    public void AddNewNextModel()
    {
        // With four shop cubes the king cube is 3, so only 0 to 2 are tried; owning {0, 2} gives
        // 1.
        for (int model = 0; model < GetKingCubeModel(); model++)
        {
            if (!IsModelExist(model))
            {
                AddModel(model);
                return;
            }
        }
    }

    public void AddKingCubeModel()
    {
        AddModel(GetKingCubeModel());
    }

    private int GetKingCubeModel()
    {
        return PlayerResourcesManager.Instance.shopCubes.Length - 1;
    }

    private void AddModel(int model)
    {
        playerSave.AddPlayerModel(model);
        CurrentLevelManager.Instance.SetNewCubeIndex(model);
        Debug.Log("New model " + model);
    }
}

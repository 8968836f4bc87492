using UnityEngine;

/// <summary>
/// The model prefabs, in shop order with the king cube last, and one leak material for each.
/// </summary>
public class PlayerResourcesManager : MonoBehaviour
{
    public GameObject[] shopCubes;
    public LeakMaterial[] leaksMaterials;

    private static PlayerResourcesManager instance;

    public static PlayerResourcesManager Instance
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

    public GameObject GetNewModelShopCube()
    {
        return shopCubes[CurrentLevelManager.Instance.GetNewCubeIndex()];
    }
}

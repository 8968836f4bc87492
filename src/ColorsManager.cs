using UnityEngine;

/// <summary>
/// Colours a level: each profile holds one colour for each of the listed materials.
/// </summary>
public class ColorsManager : MonoBehaviour
{
    public Material[] materials;
    public ColorProfile[] profiles;

    private static ColorsManager instance;

    public static ColorsManager Instance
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

    public void RandomChangeProfile()
    {
        ColorProfile profile = profiles[Random.Range(0, profiles.Length)];
        for (int i = 0; i < materials.Length; i++)
        {
            materials[i].color = profile.colors[i];
        }
    }
}

[System.Serializable]
public class ColorProfile
{
    public Color[] colors;
}

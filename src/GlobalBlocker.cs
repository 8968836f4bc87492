using UnityEngine;

/// <summary>
/// While the UI is blocked, touches on the shop's cubes are ignored.
/// </summary>
public class GlobalBlocker : MonoBehaviour
{
    private bool blocked;

    private static GlobalBlocker instance;

    public static GlobalBlocker Instance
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

    public void BlockUI()
    {
        blocked = true;
    }

    public void UnBlockUI()
    {
        blocked = false;
    }

    public bool IsUIBlocked()
    {
        return blocked;
    }
}

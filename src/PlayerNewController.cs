using UnityEngine;

/// <summary>
/// The player cube. In state RUN it rolls forward along +x at rotatingSpeed units a second.
/// </summary>
public class PlayerNewController : MonoBehaviour
{
    public float rotatingSpeed;

    private Transform cachedTransform;

    private static PlayerNewController instance;

    public static PlayerNewController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Each level has its own player cube.
        instance = this;
        cachedTransform = transform;
    }

    void Update()
    {
        if (PlayerStateUtil.GetState() == PlayerState.RUN)
        {
            cachedTransform.position += new Vector3(rotatingSpeed * Time.deltaTime, 0, 0);
        }
    }

    public Transform GetCachedTransform()
    {
        return cachedTransform;
    }
}

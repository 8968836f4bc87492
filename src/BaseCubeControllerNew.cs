using UnityEngine;

/// <summary>
/// A level block that opens and closes at openingSpeed (1 is a second from closed to open).
/// </summary>
public class BaseCubeControllerNew : MonoBehaviour
{
    public bool startOpened;
    public float openingSpeed = 1f;

    protected Transform cachedTransform;

    private float openness;
    private float targetOpenness;

    protected virtual void Awake()
    {
        cachedTransform = transform;
    }

    void Start()
    {
        openness = startOpened ? 1f : 0f;
        targetOpenness = openness;
    }

    protected virtual void Update()
    {
        openness = Mathf.MoveTowards(openness, targetOpenness, openingSpeed * Time.deltaTime);
    }

    public void OpenCube()
    {
        targetOpenness = 1f;
    }

    public void CloseCube()
    {
        targetOpenness = 0f;
    }

    public bool IsOpened()
    {
        return openness == 1f;
    }

    public bool IsClosed()
    {
        return openness == 0f;
    }
}

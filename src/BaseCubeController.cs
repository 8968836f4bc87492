using UnityEngine;

/// <summary>
/// A cube on the Touches layer that OnTouchDown hands a touch to.
/// </summary>
public abstract class BaseCubeController : MonoBehaviour
{
    public abstract void ClickOnCube();
}

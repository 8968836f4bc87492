/// <summary>
/// Six cube faces; LeakMaterial pairs each with its own material.
/// </summary>
public enum CubeSide
{
    TOP,
    BOTTOM,
    LEFT,
    RIGHT,
    FRONT,
    BACK
}

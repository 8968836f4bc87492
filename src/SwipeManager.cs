/// <summary>
/// Whether swipes steer the cube on a level; a level starts with them off.
/// </summary>
public class SwipeManager
{
    public static bool swipeEnabled;
}

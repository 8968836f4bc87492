/// <summary>
/// PlayerNewController moves the cube only in RUN; in WAIT it stays.
/// </summary>
public enum PlayerState
{
    RUN,
    WAIT
}

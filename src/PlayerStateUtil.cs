/// <summary>
/// The player cube's state: it rolls in RUN and waits while a level block holds it.
/// </summary>
public static class PlayerStateUtil
{
    private static PlayerState state = PlayerState.RUN;

    public static void ChangeState(PlayerState newState)
    {
        state = newState;
    }

    public static PlayerState GetState()
    {
        return state;
    }
}

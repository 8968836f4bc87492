/// <summary>
/// Defines two startup event names as string constants that code raising or handling those events
/// can share.
/// </summary>
public static class StartupEvent
{
    public const string MANAGERS_STARTED = "MANAGERS_STARTED";
    public const string MANAGERS_PROGRESS = "MANAGERS_PROGRES";
}

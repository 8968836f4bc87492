/// <summary>
/// A manager that Managers initialises at the start, in a fixed order.
/// </summary>
public interface IManager
{
    void Init();
}

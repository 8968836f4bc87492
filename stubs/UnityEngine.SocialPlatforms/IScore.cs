// Stand-in for Unity's social platform score type.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        long value { get; }
    }
}

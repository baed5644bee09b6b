// Stand-in for UnityEngine.SocialPlatforms.ISocialPlatform (Unity engine): the platform behind Social.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

// Stand-in for UnityEngine.SocialPlatforms.ILocalUser (Unity engine): the local player of the social platform.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }
    }
}

// Stand-in of HOTween's TweenDelegate (Holoville.HOTween.Core): the completion callback type.
namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

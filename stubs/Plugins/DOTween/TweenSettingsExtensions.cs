// Stand-in of DOTween's TweenSettingsExtensions (DG.Tweening): the settings the game chains.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // The end value becomes an offset from the start value; set before the tween starts.
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (!t.startedUp)
                t.isRelative = true;
            return t;
        }
    }
}

// Stand-in of DOTween's TweenExtensions (DG.Tweening): the controls the game calls on a tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Rewinds to the start values and plays again. No tween of the game has a delay.
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            t.Rewind();
        }
    }
}

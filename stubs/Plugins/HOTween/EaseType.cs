// Stand-in of HOTween's EaseType (Holoville.HOTween): the game only eases linearly.
namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear
    }
}

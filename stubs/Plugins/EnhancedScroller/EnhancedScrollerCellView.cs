// Stand-in of EnhancedScroller's EnhancedScrollerCellView (EnhancedUI.EnhancedScroller): the base of
// the game's cell views. No code of the game uses the scroller itself or a cell view's members.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
    }
}

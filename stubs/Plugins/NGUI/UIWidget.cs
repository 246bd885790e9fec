// Stand-in of NGUI's UIWidget: the widget state the game sets (alpha, size); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
}

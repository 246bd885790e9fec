// Stand-in of NGUI's UISprite: keeps its fill amount (from UIBasicSprite, kept between 0 and 1).
using UnityEngine;

public class UISprite : UIWidget
{
    float fill = 1f;

    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

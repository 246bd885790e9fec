// Stand-in of NGUI's UITexture: keeps the texture it is given; nothing is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour
{
    public Texture mainTexture { get; set; }
}

using UnityEngine;

/// <summary>
/// 百宝箱: the box page of the market; each UIBoxItem row calls OpenBox with its box id.
/// </summary>
public class UIBox : MonoBehaviour
{
    /// <summary>
    /// Opening a box is the server's (C2SOpenPieceBox), but ProtocolCommand has no command for it,
    /// so the request is only logged.
    /// </summary>
    public void OpenBox(int boxID)
    {
        Debug.Log("[UIBox] OpenBox boxID=" + boxID);
    }
}

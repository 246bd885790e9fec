// Stand-in of NGUI's UIGrid: Reposition lays the active children out in one row, 200 apart, as
// NGUI's default grid does; nothing is drawn.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(200f * i++, 0f, child.localPosition.z);
    }
}

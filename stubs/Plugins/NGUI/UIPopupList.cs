// Stand-in of NGUI's UIPopupList: keeps its items and the selected one (the first item until one is
// chosen).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();

    string selected;

    public string value
    {
        get { return selected ?? (items.Count > 0 ? items[0] : null); }
        set { selected = value; }
    }
}

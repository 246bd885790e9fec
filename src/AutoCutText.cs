using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the Text on this object to one short line: longer text is cut to maxLength characters
/// and ends with "...".
/// </summary>
public class AutoCutText : MonoBehaviour
{
    public int maxLength = 30;

    public void AutoCut()
    {
        Text text = GetComponent<Text>();
        if (text.text.Length > maxLength)
        {
            text.text = text.text.Substring(0, maxLength) + "...";
        }
    }
}

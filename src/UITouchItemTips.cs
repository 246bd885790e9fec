/*
 * Holds a Text reference and replaces its contents with whatever string SetCurTips receives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITouchItemTips : MonoBehaviour 
{
    [SerializeField]
    public Text tips;

    public void SetCurTips(string content)
    {
        tips.text = content;
    }

    void Start () 
    {
	
	}

    void Update () 
    {
	
	}
}

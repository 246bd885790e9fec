/*
 * Holds the images of one frame tile or of the preview. It switches them between a shared gray
 * material and the default one, or destroys their spawned children.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PlayerHeadGray : MonoBehaviour {
    public Image[] GrayImage;
    public GameObject HeadFramePanel;
    public GameObject HeadPanel;
    public Image BG;
    public Image HeadFrame;
    public Image Head;
    public Material UGUI_GARY;
    public string HeadID;
    public bool Enable;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void SetGrayColor()
    {
        BG.material = UGUI_GARY;
        HeadFrame.material = UGUI_GARY;
        Head.material= UGUI_GARY;
    }
    /// <summary>
    /// Assigning null makes each Image fall back to the default UI material, which undoes
    /// SetGrayColor.
    /// </summary>
    public void RecoveryGrayColor()
    {
        BG.material = null;
        HeadFrame.material = null;
        Head.material = null;
    }
    public void Reset()
    {

        // Destroy is deferred to the end of the frame, so both loops visit every original child.
        for (int i = 0; i < HeadFramePanel.transform.childCount; i++)
        {
            Destroy(HeadFramePanel.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < HeadPanel.transform.childCount; i++)
        {
            Destroy(HeadPanel.transform.GetChild(i).gameObject);
        }
    }
}

/*
 * Switches the change panel between the head-frame list and the head list, and closes it to hand
 * control back to the settings panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PlayerSettingChange : MonoBehaviour {
    public GameObject HeadFrameScrollView;
    public GameObject HeadScrollView;
    public GameObject ConfirmHeadFramePanel;
    public GameObject ConfirmHeadPanel;
    public GameObject SettingBackButton;
    public GameObject SettingPanel;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void SetHeadFrame()
    {
        // Each guard skips the switch when the requested list is already showing. After either
        // call, exactly one list is active.
        if (!HeadFrameScrollView.activeSelf)
        {
            HeadFrameScrollView.SetActive(true);
            HeadScrollView.SetActive(false);
        }
    }
    public void SetHead()
    {
        if (!HeadScrollView.activeSelf)
        {
            HeadFrameScrollView.SetActive(false);
            HeadScrollView.SetActive(true);
        }
    }
    public void BackButton()
    {

        // Hides this panel, re-enables the settings back button, then calls ChangeHead on the
        // settings panel's PlayerSettingPanel.
        this.gameObject.SetActive(false);
        SettingBackButton.GetComponent<Button>().interactable = true;
        SettingPanel.GetComponent<PlayerSettingPanel>().ChangeHead();
    }
}

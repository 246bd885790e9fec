/*
 * Switches between the head and head-frame sub-panels, keeping exactly one of them active, and on
 * close has playerSettingPanel refresh the head before hiding itself.
 */
using UnityEngine;

public class ChangeBtnClick : MonoBehaviour
{
	public GameObject ChangeHead;

	public GameObject ChangeHeadFrame;

	public PlayerSettingPanel playerSettingPanel;

	public void ChangeHeadPanel()
	{
		this.ChangeHead.SetActive(true);
		this.ChangeHeadFrame.SetActive(false);
	}

	public void ChangeHeadFramePanel()
	{
		this.ChangeHeadFrame.SetActive(true);
		this.ChangeHead.SetActive(false);
	}

	public void OnCloseClick()
	{
		this.playerSettingPanel.ChangeHead();
		base.gameObject.SetActive(false);
	}
}

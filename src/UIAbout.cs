/*
 * About panel whose first three items open the terms, privacy and ad-choices URLs from
 * ServerManager. Item 4 is shown only where the GDPR check reports enforcement, and it swaps this
 * panel for the data manager panel.
 */
using UnityEngine;

public class UIAbout : MonoBehaviour
{
	public GameObject dataManagerPanel;

	public GameObject item4;

	private void Start()
	{
		this.item4.SetActive(CMPGDPRUtils.Instance.checkIsGDPREnforcedCountry());
	}

	public void OnClickItem1()
	{
		Application.OpenURL(ServerManager.termsServiceUrl);
	}

	public void OnClickItem2()
	{
		Application.OpenURL(ServerManager.privacyPolicyUrl);
	}

	public void OnClickItem3()
	{
		Application.OpenURL(ServerManager.adChoicesUrl);
	}

	public void OnClickItem4()
	{
		base.gameObject.SetActive(false);
		this.dataManagerPanel.gameObject.SetActive(true);
	}

	public void OnClickClose()
	{
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
	}
}

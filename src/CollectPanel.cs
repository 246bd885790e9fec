/*
 * Panel whose restore button calls SetCollectData on the ad manager singleton and then exits the
 * game, while close returns to AboutPanel.
 */
using UnityEngine;

public class CollectPanel : MonoBehaviour
{
	public GameObject AboutPanel;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void CloseBtnClick()
	{
		base.gameObject.SetActive(false);
		this.AboutPanel.SetActive(true);
	}

	public void CancelBtnClick()
	{
		base.gameObject.SetActive(false);
	}

	public void ReStoreBtnClick()
	{
		Singleton<MopubADManager>.Instance.SetCollectData();
		Utils.ExitGame();
	}
}

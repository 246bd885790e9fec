/*
 * A grid row: InitHeadItemData activates and initialises slot id of headInfoList, and UIChangeHead
 * passes 0 to 3, so the list needs four entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadItem : MonoBehaviour
{
	public List<HeadInfo> headInfoList = new List<HeadInfo>();

	private void Start()
	{
	}

	public void InitHeadItemData(UIChangeHead changeHead, int id, string itemID)
	{
		this.headInfoList[id].gameObject.SetActive(true);
		this.headInfoList[id].InitHeadInfo(changeHead, itemID);
	}

	private void Update()
	{
	}
}

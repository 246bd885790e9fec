/*
 * Activates the HeadFrameInfo at index id of headInfoList and initialises it with the panel and
 * item id; an index outside the list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeadFrameItem : MonoBehaviour
{
	public List<HeadFrameInfo> headInfoList = new List<HeadFrameInfo>();

	private void Start()
	{
	}

	public void InitHeadItemData(UIChangeHeadFrame changeHeadFrame, int id, string itemID)
	{
		this.headInfoList[id].gameObject.SetActive(true);
		this.headInfoList[id].InitHeadInfo(changeHeadFrame, itemID);
	}

	private void Update()
	{
	}
}

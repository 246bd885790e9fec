/*
 * Represents one room slot: it shows a loading spinner and background while empty, and can remove
 * the player entry placed under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoomLoading : MonoBehaviour 
{
    public Image loadingImg;
    public Image loadingBG;

    // Use this for initialization
    void Start () 
	{
	
	}

	public void ClearRoomItem()
	{
        // transform.Find returns the first direct child named "RoomItem(Clone)", so only that one
        // entry is removed per call.
        if(transform.Find("RoomItem(Clone)") != null)
        { 
		    GameObject item = transform.Find("RoomItem(Clone)").gameObject;
		    if(item.gameObject!=null)
		    {
			    Destroy(item.gameObject);
		    }
        }
	}
    public void HideLoadingSpr()
    {
        // Hidden by UIRoomNew.ShowRoomItem before it puts a player entry into this slot.
        loadingImg.gameObject.SetActive(false);
        loadingBG.gameObject.SetActive(false);
    }

    public void ShowLoadingSpr()
    {
        loadingBG.gameObject.SetActive(true);
        loadingImg.gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update () {
	
	}
}

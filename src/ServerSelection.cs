/*
 * Lets the player pick a server region from a popup list. Awake sizes the background sprite for
 * the system language. Start fills the popup with localized region names and listens for the
 * server-change message. GetValue turns the chosen label into a region by its position in the
 * list.
 */
using UnityEngine;

public class ServerSelection : MonoBehaviour
{
    public UILabel curServerName;
    public UIPopupList popList;
    public UISprite serverSpr;

    EnumPhotonRegion curRegion;

    string[] serverList = { "IDS_NAME_SEVER_EU","IDS_NAME_SEVER_AMERICA","IDS_NAME_SEVER_ASIA",};

    void Awake()
    {
        // Default width. Each language branch below overrides it, and any other language keeps
        // 284.
        int width = 284;
        string language = Utils.GetSystemLanguge();
        transform.localPosition = Vector3.zero;

        if (language== "Portuguese"||language== "Spanish")
        {
            width = 324;
        }
        else if (language== "Vietnamese")
        {
            width = 306;
        }
        else if (language== "Chinese"|| language== "ChineseTraditional")
        {
            width = 120;
            // Only the Chinese layouts move the panel, 100 units left, keeping its y and z.
            transform.localPosition = new Vector3(-100, transform.localPosition.y, transform.localPosition.z);
        }
        else if (language== "Thai")
        {
            width = 264;
        }

        serverSpr.width = width;
        serverSpr.height = 50;
    }

    void Start()
    {
        // Clearing first leaves exactly one item per serverList entry, in the same order, so a
        // label's index matches its entry here.
        popList.items.Clear();
		foreach (string str in serverList) {
            popList.items.Add(EldaTec.Localization.Get(str));
		}

        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
    }

    void CallBack_ChangePhotonServer(byte[] _msgData)
    {
        // The reply only ends the loading message; its payload is not read.
        Singleton<UIMessageBox>.Instance.StopLoadingMessage();
    }

    public void GetValue()
    {
        curRegion = (EnumPhotonRegion)GetIndex(popList.value);
    }

    /// <summary>
    /// Returns the position of the first item equal to curItem. If none matches, the result equals
    /// the item count, so with three regions an unknown label gives 3.
    /// </summary>
    int GetIndex(string curItem)
    {
        int indexs = 0;
        foreach (string popupsItem in popList.items)
        {
            if (curItem == popupsItem)
            {
                return indexs;
            }
            indexs++;
        }
        return indexs;
    }

    void OnDestroy()
    {
        // Unregistering is skipped when no MessageCenter instance exists.
        if (Singleton<MessageCenter>.Instance != null)
        { 
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_ChangePhotonServer, CallBack_ChangePhotonServer);
        }
    }

    void Update()
    {
    }
}

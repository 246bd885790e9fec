/*
 * Shows one gold offer and sends the purchase request for it. InitItem must run first: it sets id
 * and fills the texts and icon, and ItemOnClick then reads the offer's diamond cost from
 * goldInfoDataList.itemDict by that id. Each enabled item observes the buy-money reply.
 */
using ProtoBuf;
using ProtoCode;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
  

public class UIGoldItem : MonoBehaviour
{
    public Text nameText;
	public Text getGoldNum;

	public Image icon;
    public Text costValueText;

    private UIGetGoldShop _uiGetGold;

    public int id;
    public GoldInfoData goldInfoData;

    void Start()
    {
          
    }

    void OnEnable()
    {
        Singleton<MessageCenter>.Instance.addObsever(ProtocolCommand.protobuf_BuyMoney, CallBack_protobuf_BuyMoney);
    }

    void OnDisable()
    {
        if (Singleton<MessageCenter>.Instance != null)
        {
            Singleton<MessageCenter>.Instance.removeObserver(ProtocolCommand.protobuf_BuyMoney, CallBack_protobuf_BuyMoney);
        }
    }

    void Update()
    {

    }

    public void ItemOnClick()//购买
    {

        Debug.Log("this.id =" + id);
        // The diamond check is local: the request goes out only when the player holds at least the
        // cost, for example 50 diamonds for a cost of 50. An id missing from itemDict throws here.
        if (PlayerData.Instance.diamonds >= Singleton<DataManager>.Instance.goldInfoDataList.itemDict[id].costDiamondCount)
        { 
            C2SBuyMoney msg = new C2SBuyMoney();
            msg.id = id;
            SocketManager.Instance.SendMessage(ProtocolCommand.protobuf_BuyMoney, msg);
            
        }
        else
        {
            string showString = Localization.Get("IDS_DES_NO_DIAMOND");
            Singleton<UIMessageBox>.Instance.ShowMessageContent(showString, MB_TYPE.MB_SCALE_TEXT, 1.3f);
        }
    }

    void CallBack_protobuf_BuyMoney(byte[] _msgData)
    {
    }

    public void InitItem(UIGetGoldShop target, int id, GoldInfoData data)
    {
        _uiGetGold = target;
        this.id = id;
        this.goldInfoData = data;
        // Reads the icon path through itemDict rather than from data, so goldInfoDataList.InitData
        // must have run.
        icon.sprite = Resources.Load(Singleton<DataManager>.Instance.goldInfoDataList.itemDict[data.id].iconPath, typeof(Sprite)) as Sprite;
        icon.SetNativeSize();
        nameText.text = Localization.Get(data.name);
        getGoldNum.text = data.getMoney.ToString();
        costValueText.text = data.costDiamondCount.ToString();
    }
}

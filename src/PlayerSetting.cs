/*
 * Settings screen that opens the change and rename panels and the account-bind UI, and closes
 * itself through the UI manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSetting : UIBase {

    public GameObject ChangePanel;
    public GameObject ChangeNamePanel;
    public GameObject BackButton;
    public GameObject BindPanel;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnEnable()
    {
        // The last login is stored as JSON in PlayerPrefs. The bind panel shows only when its
        // loginMethod text equals the name of the Fast login method.
        string str = PlayerPrefs.GetString("LastLoginInfo");

        var info = EvroLio.Utils.FCJson.jsonDecode(str) as Hashtable;

        BindPanel.SetActive(info["loginMethod"] as string == U8SDKInterface.LoginMethod.Fast.ToString());
    }
    public void OnClickBack()
    {
        Singleton<EldaTec.UIFrame.UIManagerN>.Instance.CloseUI();
    }

    public void OnClickBindButton()
    {
		Singleton<EldaTec.UIFrame.UIManagerN>.Instance.OpenUI("Prefabs/UI/Login/UIAcountBind");
    }

    public void OnClickChangeButton()
    {
        ChangePanel.SetActive(true);
    }
    public void OnClickChangeNameButton()
    {
        ChangeNamePanel.SetActive(true);
        // The back button is left non-interactable once the rename panel opens.
        BackButton.GetComponent<Button>().interactable = false;
    }
}

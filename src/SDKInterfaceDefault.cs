/*
 * Implements the SDK interface with inert defaults. Every IsSupport query, plus Logout,
 * ShowAccountCenter and SDKExit, reports false, and most other members do nothing. SetChannelInfo
 * parses into the inherited channel info. Reset clears login state. LoginCustom reports a login
 * success straight to the scene's callback.
 */
using EvroLio.Utils;
using UnityEngine;
using System.Collections;

public class SDKInterfaceDefault : U8SDKInterface
{
	public SDKInterfaceDefault()
	{
        
	}

	public override void Init()
	{ 
		
	}

	public override void SetChannelInfo(string jsonStr)
	{
        _channelInfo.Parse(jsonStr);
	}

	public override void Reset()
	{
		// Clears login state: logged out, server ID 0 and no stored login table.
		loginState = LoginState.loggedOut;
		serverID = 0;
		htLogin = null;
	}

	public override void Login()
	{

	}

	public override void SetAuthResult(string jsonStr)
	{
	}

    public override void RegisterCustom(Hashtable ht)
    {

    }

    public override void BindEmail(Hashtable ht)
    {
        
    }

    public override void queryInventoryTable()
    {
        Debug.Log("[U8SDK] queryInventoryTable");
    }
    public override void BindFacebook(Hashtable ht)
    {
    
    }
    public override void LoginCustom(Hashtable ht)
	{
        // No real login happens here; the caller's own table becomes the success payload.
        string jsonStr = FCJson.jsonEncode(ht);
        // Needs a U8SDKCallback in the scene; without one, FindObjectOfType yields null and this
        // call fails.
        GameObject.FindObjectOfType<U8SDKCallback>().OnLoginSuc(jsonStr);
	}

    public override string GetCreatePlayerExtraData()
    {
        // No extra data is attached when a player is created.
        return string.Empty;
    }

	public override void SwitchLogin() 
	{
	}

	public override bool Logout()
	{
		// Returning false reports that no logout took place.
		return false;
	}

	public override bool ShowAccountCenter()
	{
		return false;
	}

	public override void SubmitGameData(int dataType)
	{
	}

	public override bool SDKExit()
	{
		return false;
	}

	public override void Pay(U8PayParams data)
	{
	}
	
    public override void Share(U8ShareParams shareParams)
    { 
    
    }

	public override bool IsSupportExit()
	{
		return false;
	}

	public override bool IsSupportLogoutConfirm()
	{
		return false;
	}

	public override bool IsSupportAccountCenter() 
	{
		return false;
	}

    public override void ShowFloatingWindow(bool show)
    {
    }

    public override bool IsSupportShowFloatingWindow()
    {
        return false;
    }
	public override bool IsSupportLogout() 
	{
		return false;
	}

    public override bool IsSupportShare()
    {
        return false;
    }
    public override void SendInfoToAppsFlyer(string jsonData)
    {
        
    }

    public override void LogEvent(Hashtable ht)
    {
    }

    public override void OnGameStateChange(int oldState, int newState)
    {
    }

    public override void CommonMethod_string(string jsonStr)
    {
    }
}

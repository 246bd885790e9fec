using System.Collections;
using EvroLio.Utils;
using UnityEngine;

/// <summary>
/// Receives the platform SDK's answers in the login scene and hands them to U8SDKInterface.
/// </summary>
public class U8SDKCallback : MonoBehaviour
{
    /// <summary>
    /// A login succeeded with the login data as JSON. With no OnLoginSuc handler set yet, the JSON is saved
    /// for the login screen to replay.
    /// </summary>
    public void OnLoginSuc(string jsonStr)
    {
        U8SDKInterface sdk = U8SDKInterface.Instance;
        sdk.loginSucJsonStr = jsonStr;
        sdk.htLogin = FCJson.jsonDecode(jsonStr) as Hashtable;
        if (sdk.OnLoginSuc == null)
        {
            sdk.SavedLoginJson = jsonStr;
            return;
        }
        sdk.OnLoginSuc(sdk.htLogin);
    }
}

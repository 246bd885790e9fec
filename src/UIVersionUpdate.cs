/*
 * Opens the server-supplied forced-update URL when btnGoogle is clicked; Update does nothing.
 */
using UnityEngine;

public class UIVersionUpdate : MonoBehaviour
{
    public GameObject btnGoogle;

    void Start()
    {
        UIEventListener.Get(btnGoogle).onClick = OnGoogleClick;
    }

    void OnGoogleClick(GameObject go)
    {
        Application.OpenURL(ServerManager.s_forceUpdateUrl);
    }

    void Update()
    {

    }
}

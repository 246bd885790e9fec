/*
 * Shows the splash logo, switching to the Chinese texture from Resources when the system language
 * is any Chinese variant, then loads the PreBoot scene two seconds after Start.
 */
using System.Collections;
using UnityEngine;

public class UISplash : MonoBehaviour
{
  
	public UITexture logo;
    // Use this for initialization
    void Start () {
		
        // For other languages the logo keeps whatever texture it already has.
        if(Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            logo.mainTexture = Resources.Load<Texture>("Logo/Splash_cn");
        }
       
        StartCoroutine(SplashOver());
    }
    IEnumerator SplashOver()
    {
        yield return new WaitForSeconds(2f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("PreBoot");
    }   
	
	// Update is called once per frame
	void Update () {
	}
}

/*
 * Shows the localized GDPR text with its two titles centered by padding made of full-width spaces.
 * Closing the panel returns to the agree panel; continuing stores consent and hands over to the
 * welcome screen's auto login.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UserAgreementPanel : MonoBehaviour
{
    public GameObject IsAgreePanel;
	// Use this for initialization
	void Start ()
    {
        AriseHandle.SetActive(false);
        // The full-width space, the same character used for the padding.
        spaceText.text = "　";
        StartCoroutine(AdaptationLayout());
    }

    IEnumerator AdaptationLayout()
    {
        // The short wait gives the layout time to size the rects that are measured below.
        yield return new WaitForSeconds(0.05f);

        float scrollW = scrollView.GetComponent<RectTransform>().rect.width;
        float spaceW = spaceBG.GetComponent<RectTransform>().rect.width;
        float titleW1 = titleBG1.GetComponent<RectTransform>().rect.width;
        float titleW2 = titleBG2.GetComponent<RectTransform>().rect.width;
        // The pad count is (scroll width − title width) / space width / 2, so with 600, 200 and 20
        // it comes to 10 spaces before the title. Because the loop compares against a float, 9.5
        // also gives 10.
        float padCount1 = (scrollW - titleW1) / spaceW / 2;
        float padCount2 = (scrollW - titleW2) / spaceW / 2;

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < padCount1; i++)
        {
            sb.Append("　");
        }
        string gdprStr = EldaTec.Localization.Get("IDS_DES_GDPR").Replace("[t1]",sb.ToString());

        sb.Remove(0,sb.Length);
        for (int i = 0; i < padCount2; i++)
        {
            sb.Append("　");
        }
        gdprStr = gdprStr.Replace("[t2]", sb.ToString());
        // Turns literal backslash-n sequences in the localized text into real line breaks.
        gdprStr = gdprStr.Replace("\\n", "\n");
        contentText.text = gdprStr;
    }
	
	// Update is called once per frame
	void Update ()
    {
	    // The handle is shown only while two or more fingers touch over UI, and hidden once none do.
	    if (Input.touchCount == 0 || EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
	    {
            AriseHandle.SetActive(Input.touchCount > 1);
	    }
	}

    public GameObject AriseHandle;
    public Text contentText;
    public Image titleBG1;
    public Image titleBG2;
    public Image spaceBG;
    public GameObject scrollView;
    public Text spaceText;
    public UIWelcome uiWelcome;
    public void CloseBtnClick()
    {
        this.gameObject.SetActive(false);
        IsAgreePanel.SetActive(true);
    }

    public void ContinueBtnClick()
    {     
        // Consent is saved before auto login runs.
        PlayerPrefs.SetInt("gdpr",1);
        this.gameObject.SetActive(false);
        uiWelcome.AutoLoginGDPR();
    }
}

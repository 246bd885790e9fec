using UnityEngine;

public class AgreePanel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}


    public GameObject UserAPanel;
    /// <summary>
    /// Declining the consent screen quits the game outright.
    /// </summary>
    public void ExitBtnClick()
    {
        Utils.ExitGame();
    }
    /// <summary>
    /// Accepting hides this panel and opens the full agreement panel.
    /// </summary>
    public void AgreeBtnClick()
    {
        this.gameObject.SetActive(false);
        UserAPanel.SetActive(true);
    }



}

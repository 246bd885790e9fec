/*
 * Switches the data settings view between its delete and collect panels, and on close hides itself
 * and reopens the about panel.
 */
using UnityEngine;

public class UIDataManager : MonoBehaviour
{
    public GameObject deletePanel;
    public GameObject collectPanel;
    public GameObject aboutPanel;
    // Use this for initialization
    void Start()
    {

    }

    public void OnClickClearData()
    {
        collectPanel.gameObject.SetActive(false);
        deletePanel.gameObject.SetActive(true);
    }

    public void OnClickCollectData()
    {
        collectPanel.gameObject.SetActive(true);
        deletePanel.gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        // The panel hides itself and hands control back to the about panel.
        gameObject.SetActive(false);
        aboutPanel.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

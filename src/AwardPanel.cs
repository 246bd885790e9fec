/*
 * Shows a list of rewards in one of two prefab layouts, chosen by whether the count is even or
 * odd. Each layout is created as a child the first time and reused later. Clicking the panel hides
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using EldaTec;
using UnityEngine.EventSystems;

/// <summary>
/// 奖励信息显示面板，数量较多的驱动
/// </summary>
public class AwardPanel : MonoBehaviour, IPointerClickHandler
{
    public GameObject oddPrefab;
    public GameObject evenPrefab;
    void Awake()
    {
    }

    /// <summary>
    /// Picks the odd- or even-count layout and hides the other one. A hidden panel of the picked
    /// layout is found under this object and shown again.
    /// </summary>
    public void ShowAward(List<AwardData> lt)
    {
        // Zero rewards counts as even, so an empty list goes to the even layout.
        if (lt.Count % 2 == 0)
        {
            // GameObject.Find searches the whole scene but returns only active objects, so this
            // hides an odd panel only while it is visible.
            if (GameObject.Find("OddPanel(Clone)") != null)
            {
                GameObject.Find("OddPanel(Clone)").gameObject.SetActive(false);
            }

            // transform.Find looks only at direct children but also finds inactive ones, which is
            // what lets a hidden panel be reused.
            if (transform.Find("EvenPanel(Clone)") != null)
            {
                transform.Find("EvenPanel(Clone)").gameObject.SetActive(true);
                transform.Find("EvenPanel(Clone)").gameObject.GetComponent<EvenPanel>().ShowAward(lt);
            }
            else
            {
                // The created child must be named EvenPanel(Clone) for later calls to find and
                // reuse it instead of adding another.
                EvenPanel panel = NGUITools.AddChild(gameObject, evenPrefab).GetComponent<EvenPanel>();
                panel.ShowAward(lt);
            }
        }
        else
        {
            if (GameObject.Find("EvenPanel(Clone)") != null)
            {
                GameObject.Find("EvenPanel(Clone)").gameObject.SetActive(false);
            }

            if (transform.Find("OddPanel(Clone)") != null)
            {

                transform.Find("OddPanel(Clone)").gameObject.SetActive(true);
                transform.Find("OddPanel(Clone)").gameObject.GetComponent<OddPanel>().ShowAward(lt);
            }
            else
            {
                OddPanel panel = NGUITools.AddChild(gameObject, oddPrefab).GetComponent<OddPanel>();
                panel.ShowAward(lt);
            }
        }
    }

    private void LoadAwardPrefab(string prefabName)
    {
        GameObject item = (GameObject)Resources.Load("UI/Task/" + prefabName);
        item = Object.Instantiate(item);
        NGUITools.AddChild(gameObject, item);
    }

    /// <summary>
    /// A click anywhere on the panel hides the whole panel, including the layout inside it.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.SetActive(false);
    }
}

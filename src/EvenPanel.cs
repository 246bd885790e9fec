using System.Collections.Generic;
using UnityEngine;
using EldaTec;

/// <summary>
/// Award layout for an even number of awards: one AwardInfo row per award.
/// </summary>
public class EvenPanel : MonoBehaviour
{
    public AwardInfo awardPrefab;
    public GameObject grid;

    public void ShowAward(List<AwardData> list)
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        foreach (AwardData data in list)
        {
            AwardInfo info = UITools.AddChild(grid, awardPrefab.gameObject).GetComponent<AwardInfo>();
            info.gameObject.SetActive(true);
            info.ShowAwardInfo(data);
        }
    }
}

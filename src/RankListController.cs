using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rank screen's board list, reachable through instance while it exists. redDots[i] marks
/// board i+1: 1 today chicken, 2 today kill, 3 week chicken, 4 week kill. boards[i] shows the
/// player's place on board i+1.
/// </summary>
public class RankListController : MonoBehaviour
{
    public static RankListController instance;

    public GameObject[] redDots;
    public GameObject rankAwardButton;
    public PlayerRankInfo[] boards;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The places come with the lobby (C2SGetCurrentRank) and after each match; 0 is no rank. The
    /// board's score is not sent, so it shows 0. Awards reach as far as rank.json has rows.
    /// </summary>
    void OnEnable()
    {
        List<int> rank = PlayerData.Instance.currentRankList;
        int rankLimit = Singleton<DataManager>.Instance.rankAwardList.dataDict.Count;
        for (int i = 0; i < boards.Length && i < rank.Count; i++)
        {
            boards[i].SetPlayerRankInfo(rank[i], 0, i + 1, rankLimit);
        }
        IsShowRedDot(Singleton<GameLogicManager>.Instance.dic);
        rankAwardButton.GetComponent<RankAwardButton>().IsShowRedButton();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// dic holds the boards that have an award waiting (GameLogicManager.dic).
    /// </summary>
    public void IsShowRedDot(Dictionary<int, int> dic)
    {
        for (int i = 0; i < redDots.Length; i++)
        {
            redDots[i].SetActive(dic.ContainsKey(i + 1));
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rank screen's board list, reachable through instance while it exists. redDots[i] marks
/// board i+1: 1 today chicken, 2 today kill, 3 week chicken, 4 week kill.
/// </summary>
public class RankListController : MonoBehaviour
{
    public static RankListController instance;

    public GameObject[] redDots;
    public GameObject rankAwardButton;

    void Awake()
    {
        instance = this;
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

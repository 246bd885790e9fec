using UnityEngine;

/// <summary>
/// The rank award button; its red dot shows while any board has an award waiting.
/// </summary>
public class RankAwardButton : MonoBehaviour
{
    public GameObject redDot;

    public void IsShowRedButton()
    {
        redDot.SetActive(Singleton<GameLogicManager>.Instance.dic.Count > 0);
    }
}

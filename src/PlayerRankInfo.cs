/*
 * Fills one ranking row with the player's name, rank, value and award amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankInfo : MonoBehaviour {

    public Text PlayerRankText;
    public Text PlayerNameText;
    public Text PlayerVarText;
    public Text PlayerAwardText;
    
    public void SetPlayerRankInfo(int playerRank, int playerVar,int index, int RankLimit)
    {
        PlayerNameText.text = PlayerData.Instance.nickName;
        int count = (int)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("rank_player_count");
        // A rank of 0 or less means unranked and shows a localized placeholder.
        if (playerRank > 0)
        {
            PlayerRankText.text= playerRank.ToString();
        }
        else
        {
            PlayerRankText.text = EldaTec.Localization.Get("IDS_DES_RANK_NO_NUMBER");
        }
        PlayerVarText.text = playerVar.ToString();
        // An award is looked up only for ranks 1 through RankLimit. For example, with RankLimit
        // 10, rank 5 calls GetAwardNum(index, 5), while rank 12 shows 0.
        if (playerRank > 0&&playerRank<= RankLimit)
        {
            PlayerAwardText.text = (Singleton<DataManager>.Instance.rankAwardList.GetAwardNum(index, playerRank).ToString());
        }
        else
        {
            PlayerAwardText.text ="0";
        }
    }
}

/*
 * Fills one row of the result screen with a rank title and the previous and current rank numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultRankInfoItem : MonoBehaviour
{
    public Text prvRankText;
    public Text curRankText;
    public Text titleText;

	void Start ()
    {
	
	}

    public void InitRankInfoItem(string rankName, int prvRank, int curRank)
    {
        titleText.text = rankName;
        // A previous rank of 0 is shown as a dash instead of the number.
        prvRankText.text = prvRank == 0 ? "-" : prvRank.ToString();
        curRankText.text = curRank.ToString();
    }

    void Update ()
    {
	
	}
}

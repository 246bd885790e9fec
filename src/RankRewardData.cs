/*
 * Pairs a rank id with a money amount, loaded from the loot JSON into the rank reward asset.
 */
using System;

[DataFromJson(typeof (RankReawrdList), jsonPath = "Assets/Data/Raw/loot.json", assetPath = "Assets/Data/rankReward.asset")]
[Serializable]
public class RankRewardData
{
  public int id;
  public int rankMoneyCount;
}

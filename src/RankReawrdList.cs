/*
 * Maps a rank id to a gold amount once InitData has indexed the rows; a rank without a row yields
 * 100.
 */
using System.Collections;
using System.Collections.Generic;

public class RankReawrdList : AssetData<RankRewardData>
{
  public Dictionary<int, RankRewardData> rankRewardDict = new Dictionary<int, RankRewardData>();

  public void InitData()
  {
    this.rankRewardDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      RankRewardData data = this.dataList[index];
      // Duplicate ids make Add throw.
      this.rankRewardDict.Add(data.id, data);
    }
  }

  public int GetRankRrwardGold(int rank)
  {
    // For example, rank 7 with no row returns 100, while a row with rankMoneyCount 50 returns 50.
    return this.rankRewardDict.ContainsKey(rank) ? this.rankRewardDict[rank].rankMoneyCount : 100;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return new RankRewardData()
    {
      id = (int) hashtable["id"],
      rankMoneyCount = (int) hashtable["rankMoneyCount"]
    };
  }
}

/*
 * Maps rank numbers to award rows and picks one of four award columns by a type code. InitData
 * must build the dictionary first, and an unknown rank or type code gives 0.
 */
using System.Collections;
using System.Collections.Generic;

public class RankAwardList : AssetData<RankAwardData>
{
  public Dictionary<int, RankAwardData> dataDict = new Dictionary<int, RankAwardData>();

  public int GetAwardNum(int type, int rank)
  {
    int num = 0;
    if (this.dataDict.ContainsKey(rank))
    {
      // Type 1 is daily chicken, 2 daily kill, 3 weekly chicken and 4 weekly kill; for example
      // GetAwardNum(3, 2) returns rankWeekChicken from rank 2's row.
      switch (type)
      {
        case 1:
          num = this.dataDict[rank].rankDayChicken;
          break;
        case 2:
          num = this.dataDict[rank].rankDayKill;
          break;
        case 3:
          num = this.dataDict[rank].rankWeekChicken;
          break;
        case 4:
          num = this.dataDict[rank].rankWeekKill;
          break;
      }
    }
    return num;
  }

  public void InitData()
  {
    this.dataDict.Clear();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      RankAwardData data = this.dataList[index];
      // Add throws when two rows share a rank.
      this.dataDict.Add(data.rank, data);
    }
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object obj)
  {
    // The rank comes from the JSON "id" key; all five values must be boxed ints.
    Hashtable hashtable = obj as Hashtable;
    return new RankAwardData()
    {
      rank = (int) hashtable["id"],
      rankDayKill = (int) hashtable["rankDayKill"],
      rankDayChicken = (int) hashtable["rankDayChicken"],
      rankWeekKill = (int) hashtable["rankWeekKill"],
      rankWeekChicken = (int) hashtable["rankWeekChicken"]
    };
  }
}

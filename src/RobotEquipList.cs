/*
 * Picks robot equipment rows by weighted roll: the caller supplies a number, and the first row
 * whose running weight total reaches it is returned. One overload walks every row; the other walks
 * only the rows named in a comma-separated id string. The matching GetAllWeight overloads give the
 * totals that a roll should be drawn within. InitHotData swaps the rows for those of a bundle
 * asset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotEquipList : AssetData<RobotEquipData>
{
  public void InitHotData(AssetBundle assetBundle)
  {
    // A bundle without the asset leaves the rows unchanged.
    if (!assetBundle.Contains("RobotEquip.asset"))
      return;
    RobotEquipList robotEquipList = assetBundle.LoadAsset("RobotEquip.asset") as RobotEquipList;
    this.dataList.Clear();
    // The table is cleared first, so the bundle's rows replace it rather than extend it.
    this.dataList.AddRange(robotEquipList.dataList);
  }

  public RobotEquipData GetRobotEquipDataByWeight(int weight)
  {
    // Example: with weights 10, 30 and 60, a weight of 25 gives running totals 10 then 40, so the
    // second row is returned. A weight of 0 or less returns the first row, and one above 100 gives
    // null.
    int reached = 0;
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      reached += this.dataList[index].weight;
      if (weight <= reached)
        return this.dataList[index];
    }
    return null;
  }

  public RobotEquipData GetRobotEquipDataByWeight(string ids, int weight)
  {
    List<RobotEquipData> robotEquipDataList = new List<RobotEquipData>();
    // Ids go through int.Parse, so empty or non-numeric entries throw. Rows are kept in the order
    // of the id string, and that order decides which row a weight lands on.
    string[] idTexts = ids.Split(',');
    for (int index = 0; index < idTexts.Length; ++index)
    {
      int id = int.Parse(idTexts[index]);
      // An id with no row adds null, and reading that entry's weight below then throws.
      RobotEquipData robotEquipDataById = this.GetRobotEquipDataById(id);
      robotEquipDataList.Add(robotEquipDataById);
    }
    int reached = 0;
    for (int index = 0; index < robotEquipDataList.Count; ++index)
    {
      reached += robotEquipDataList[index].weight;
      if (weight <= reached)
        return robotEquipDataList[index];
    }
    return null;
  }

  private RobotEquipData GetRobotEquipDataById(int id)
  {
    // The first match wins; null when absent.
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      if (this.dataList[index].id == id)
        return this.dataList[index];
    }
    return null;
  }

  public int GetAllWeight(string ids)
  {
    int allWeight = 0;
    string[] idTexts = ids.Split(',');
    for (int index = 0; index < idTexts.Length; ++index)
    {
      int id = int.Parse(idTexts[index]);
      RobotEquipData robotEquipDataById = this.GetRobotEquipDataById(id);
      // Every id must exist, since a missing one gives null here.
      allWeight += robotEquipDataById.weight;
    }
    return allWeight;
  }

  public int GetAllWeight()
  {
    int allWeight = 0;
    // Weights from 1 up to this total all land on a row in the one-argument picker; anything
    // higher yields null.
    for (int index = 0; index < this.dataList.Count; ++index)
      allWeight += this.dataList[index].weight;
    return allWeight;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    RobotEquipData data = new RobotEquipData();
    data.id = (int) hashtable["id"];
    data.weight = (int) hashtable["weight"];
    // Reads weapon1 to weapon6 and count1 to count6 into indices 0 to 5; every countN key must
    // hold a boxed int.
    for (int index = 0; index < data.weapon.Length; ++index)
    {
      data.weapon[index] = hashtable["weapon" + (index + 1).ToString()] as string;
      data.count[index] = (int) hashtable["count" + (index + 1).ToString()];
    }
    data.lootType = (int) hashtable["lootType"];
    return data;
  }
}

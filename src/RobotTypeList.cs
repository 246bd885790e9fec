/*
 * Selects robot types by weighted roll, over all rows or over a comma-separated list of ids,
 * returning the first row whose running weight total reaches the given value. The GetAllWeight
 * overloads give the matching totals to roll within. GetRobotTypeDataById is the linear lookup
 * that both id-based paths use. InitHotData replaces the rows from a bundle asset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotTypeList : AssetData<RobotTypeData>
{
  public void PrintData()
  {
  }

  public void InitHotData(AssetBundle assetBundle)
  {
    // Without the asset, the rows are left alone.
    if (!assetBundle.Contains("RobotType.asset"))
      return;
    RobotTypeList robotTypeList = assetBundle.LoadAsset("RobotType.asset") as RobotTypeList;
    // Clearing first means the bundle's rows fully replace the table rather than extend it.
    this.dataList.Clear();
    this.dataList.AddRange(robotTypeList.dataList);
  }

  public RobotTypeData GetRobotTypeDataByWeight(int weight)
  {
    // Example: with weights 5 and 15, a weight of 6 gives totals 5 then 20, so the second row is
    // returned. A weight of 0 or less returns the first row, and one over 20 gives null.
    int reached = 0;
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      reached += this.dataList[index].weight;
      if (weight <= reached)
        return this.dataList[index];
    }
    return null;
  }

  public RobotTypeData GetRobotTypeDataByWeight(string ids, int weight)
  {
    List<RobotTypeData> robotTypeDataList = new List<RobotTypeData>();
    // The order of the id string sets the order of the running total, so the same weight can pick
    // a different row when the ids are reordered.
    string[] idTexts = ids.Split(',');
    for (int index = 0; index < idTexts.Length; ++index)
    {
      int id = int.Parse(idTexts[index]);
      // An unknown id adds null, which throws when its weight is read below.
      RobotTypeData robotTypeDataById = this.GetRobotTypeDataById(id);
      robotTypeDataList.Add(robotTypeDataById);
    }
    int reached = 0;
    for (int index = 0; index < robotTypeDataList.Count; ++index)
    {
      reached += robotTypeDataList[index].weight;
      if (weight <= reached)
        return robotTypeDataList[index];
    }
    return null;
  }

  public RobotTypeData GetRobotTypeDataById(int id)
  {
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      // Returns the first row with that id, or null.
      if (this.dataList[index].id == id)
        return this.dataList[index];
    }
    return null;
  }

  public int GetAllWeight()
  {
    // Rolls from 1 up to this sum always reach a row in the one-argument GetRobotTypeDataByWeight.
    int allWeight = 0;
    for (int index = 0; index < this.dataList.Count; ++index)
      allWeight += this.dataList[index].weight;
    return allWeight;
  }

  public int GetAllWeight(string ids)
  {
    int allWeight = 0;
    string[] idTexts = ids.Split(',');
    for (int index = 0; index < idTexts.Length; ++index)
    {
      int id = int.Parse(idTexts[index]);
      RobotTypeData robotTypeDataById = this.GetRobotTypeDataById(id);
      // Each id must exist, or the null row makes this line throw.
      allWeight += robotTypeDataById.weight;
    }
    return allWeight;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // The three float fields go through ToString and float.Parse, so they accept whatever numeric
    // type the parser boxed. type is read as a boxed int and then cast to the enum.
    Hashtable hashtable = go as Hashtable;
    return new RobotTypeData()
    {
      id = (int) hashtable["id"],
      weight = (int) hashtable["weight"],
      rollP = (int) hashtable["rollP"],
      grenadeP = (int) hashtable["grenadeP"],
      type = (EnumRobotType) (int) hashtable["type"],
      idelTime = (int) hashtable["idelTime"],
      equip = hashtable["equip"] as string,
      birthTime = (int) hashtable["birthTime"],
      viewRange = (int) hashtable["viewRange"],
      deviation_k = float.Parse(hashtable["deviation_k"].ToString()),
      deviation_b = float.Parse(hashtable["deviation_b"].ToString()),
      model = hashtable["model"] as string,
      modelWeight = hashtable["modelWeight"] as string,
      changeWeaponTime = float.Parse(hashtable["changeWeaponTime"].ToString()),
      moveSpeed = (int) hashtable["moveSpeed"]
    };
  }
}

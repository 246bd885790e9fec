/*
 * Finds robot loot rows by loot type and time, returning the first row in table order whose type
 * matches and whose time is at least the requested one. InitHotData can replace the rows from a
 * bundle asset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotLootList : AssetData<RobotLootData>
{
  public void InitHotData(AssetBundle assetBundle)
  {
    // A missing asset leaves the rows unchanged.
    if (!assetBundle.Contains("RobotLoot.asset"))
      return;
    RobotLootList robotLootList = assetBundle.LoadAsset("RobotLoot.asset") as RobotLootList;
    this.dataList.Clear();
    this.dataList.AddRange(robotLootList.dataList);
  }

  public RobotLootData GetRobotLootDataByLootTypeAndTime(int lootType, int time)
  {
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      // Because the first match wins, table order decides between rows. With rows at 30 then 60
      // and a time of 45, the 60 row is returned; a time of 90 gives null.
      if (lootType == this.dataList[index].lootType && time <= this.dataList[index].time)
        return this.dataList[index];
    }
    return null;
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    RobotLootData data = new RobotLootData();
    data.id = (int) hashtable["id"];
    data.lootType = (int) hashtable["lootType"];
    data.time = (int) hashtable["time"];
    for (int index = 0; index < data.weapon.Length; ++index)
    {
      data.weapon[index] = hashtable["weapon" + (index + 1).ToString()] as string;
      // Unlike the equipment table, counts are kept as strings and read with as, so a missing key
      // gives null.
      data.count[index] = hashtable["count" + (index + 1).ToString()] as string;
    }
    return data;
  }
}

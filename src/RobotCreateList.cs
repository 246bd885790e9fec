/*
 * Chooses a robot creation row from a player's wins, games, kd and deaths. GetRobotCreateData
 * first narrows the rows by death count, stepping down from the given count until some row
 * matches. It then keeps the rows whose winNum and gameSumNum are at least the given values and
 * takes the one with the nearest kd. If the win and game filter leaves nothing, the last row of
 * the death group is used. InitHotData can replace all rows with those of an asset in a bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotCreateList : AssetData<RobotCreateData>
{
  public void InitHotData(AssetBundle assetBundle)
  {
    // If the bundle lacks the asset, the current rows stay as they are.
    if (!assetBundle.Contains("RobotCreate.asset"))
      return;
    RobotCreateList robotCreateList = assetBundle.LoadAsset("RobotCreate.asset") as RobotCreateList;
    // The rows are cleared and refilled in place, so later lookups see only the bundle's rows.
    this.dataList.Clear();
    this.dataList.AddRange(robotCreateList.dataList);
  }

  public RobotCreateData GetRobotCreateData(int winNum, int sumNum, int kd, int deathNum)
  {
    RobotCreateData robotCreateData = null;
    List<RobotCreateData> robotCreateDatasByDeathNum;
    // The loop steps down until a group is non-empty: with deathNum 5 and rows only at death 3, it
    // tries 5, then 4, then 3 and stops.
    for (robotCreateDatasByDeathNum = this.GetRobotCreateDatasByDeathNum(deathNum); robotCreateDatasByDeathNum.Count == 0; robotCreateDatasByDeathNum = this.GetRobotCreateDatasByDeathNum(deathNum))
      --deathNum;
    if (robotCreateDatasByDeathNum == null)
    {
      robotCreateData = this.dataList[this.dataList.Count - 1];
    }
    else
    {
      List<RobotCreateData> createDataByWinNumAndSumNum = this.GetRobotCreateDataByWinNumAndSumNum(robotCreateDatasByDeathNum, winNum, sumNum);
      // A row survives the filter only when its winNum and gameSumNum both reach the inputs. When
      // none do, the last row of the death group is taken.
      if (createDataByWinNumAndSumNum == null || createDataByWinNumAndSumNum.Count == 0)
        robotCreateData = robotCreateDatasByDeathNum[robotCreateDatasByDeathNum.Count - 1];
      else
        robotCreateData = this.GetRobotCreateDatasByKD(createDataByWinNumAndSumNum, kd);
    }
    return robotCreateData;
  }

  private RobotCreateData GetRobotCreateDatasByKD(List<RobotCreateData> list, int kd)
  {
    // The caller passes only non-empty lists, so list[0] exists. Only a strictly smaller gap
    // replaces the current pick, so ties keep the earlier row: for kd 5 with rows at 3 and 7, the
    // row at 3 is returned.
    int minGap = Math.Abs(kd - list[0].kd);
    int index = 0;
    for (int i = 1; i < list.Count; ++i)
    {
      if (Math.Abs(kd - list[i].kd) < minGap)
      {
        minGap = Math.Abs(kd - list[i].kd);
        index = i;
      }
    }
    return list[index];
  }

  private List<RobotCreateData> GetRobotCreateDatasByDeathNum(int deathNum)
  {
    // Returns a new list, which is empty when no row has that death count.
    List<RobotCreateData> createDatasByDeathNum = new List<RobotCreateData>();
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      if (this.dataList[index].death == deathNum)
        createDatasByDeathNum.Add(this.dataList[index]);
    }
    return createDatasByDeathNum;
  }

  public List<RobotCreateData> GetRobotCreateDataByWinNumAndSumNum(
    List<RobotCreateData> list,
    int winNum,
    int sumNum)
  {
    List<RobotCreateData> createDataByWinNumAndSumNum = new List<RobotCreateData>();
    for (int index = 0; index < list.Count; ++index)
    {
      // The inputs act as lower bounds: winNum 3 and sumNum 10 keep a row with winNum 5 and
      // gameSumNum 10, but drop a row with gameSumNum 8.
      if (winNum <= list[index].winNum && sumNum <= list[index].gameSumNum)
        createDataByWinNumAndSumNum.Add(list[index]);
    }
    return createDataByWinNumAndSumNum;
  }

  public RobotCreateData GetRobotCreateDataByWinNumAndSumNum(int winNum, int sumNum)
  {
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      // Unlike the list overload, this returns the first matching row in table order, or the last
      // row when none match; on an empty table that index throws.
      if (winNum <= this.dataList[index].winNum && sumNum <= this.dataList[index].gameSumNum)
        return this.dataList[index];
    }
    return this.dataList[this.dataList.Count - 1];
  }

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // The JSON "sumNum" key fills gameSumNum.
    Hashtable hashtable = go as Hashtable;
    return new RobotCreateData()
    {
      id = (int) hashtable["id"],
      winNum = (int) hashtable["winNum"],
      gameSumNum = (int) hashtable["sumNum"],
      robotTypeID = hashtable["robotTypeID"] as string
    };
  }
}

/*
 * Holds one robot creation rule: win and game count bounds, a kd value, a death count and the
 * robot type id string.
 */
using System;

[DataFromJson(typeof (RobotCreateList), jsonPath = "Assets/Data/Raw/robotCreate.json", assetPath = "Assets/Data/RobotCreate.asset")]
[Serializable]
public class RobotCreateData
{
  public int id;
  public int winNum;
  public int gameSumNum;
  public int kd;
  public int death;
  public string robotTypeID;
}

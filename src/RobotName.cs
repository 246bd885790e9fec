/*
 * Pairs an id with a robot name, loaded from the robot name JSON.
 */
using System;

[DataFromJson(typeof (RobotNameList), jsonPath = "Assets/Data/Raw/robotname.json", assetPath = "Assets/Data/RobotName.asset")]
[Serializable]
public class RobotName
{
  public int id;
  public string name;
}

/*
 * Holds one robot loot entry: an id, a loot type, a time bound, and six weapon and six count
 * strings.
 */
using System;

[DataFromJson(typeof (RobotLootList), jsonPath = "Assets/Data/Raw/robotloot.json", assetPath = "Assets/Data/RobotLoot.asset")]
[Serializable]
public class RobotLootData
{
  public int id;
  public int lootType;
  public int time;
  public string[] weapon = new string[6];
  public string[] count = new string[6];
}

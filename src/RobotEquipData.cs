/*
 * Holds one robot equipment option: an id, a selection weight, six weapon names with six matching
 * counts, and a loot type.
 */
using System;

[DataFromJson(typeof (RobotEquipList), jsonPath = "Assets/Data/Raw/robotequip.json", assetPath = "Assets/Data/RobotEquip.asset")]
[Serializable]
public class RobotEquipData
{
  public int id;
  public int weight;
  public string[] weapon = new string[6];
  public int[] count = new int[6];
  public int lootType;
}

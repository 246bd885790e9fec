/*
 * Describes one robot type: selection weight, timings, view range, deviation values, a speed and a
 * set of model paths. GetModelByWeight picks one model path at random, in proportion to a parallel
 * comma-separated list of weights.
 */
using System;

[DataFromJson(typeof (RobotTypeList), jsonPath = "Assets/Data/Raw/robotType.json", assetPath = "Assets/Data/RobotType.asset")]
[Serializable]
public class RobotTypeData
{
  public int id;
  public int weight;
  public int rollP;
  public int grenadeP;
  public EnumRobotType type;
  public int idelTime;
  public string equip;
  public int birthTime;
  public int viewRange;
  public float deviation_k;
  public float deviation_b;
  public string model;
  public string modelWeight;
  public float changeWeaponTime;
  public int moveSpeed;

  public string GetModelByWeight()
  {
    // model and modelWeight are parallel lists. Each weight must parse as an int, and there must
    // be a model for every weight position that a roll can reach.
    string[] models = this.model.Split(',');
    string[] weightTexts = this.modelWeight.Split(',');
    int[] weights = new int[weightTexts.Length];
    int totalWeight = 0;
    for (int index = 0; index < weightTexts.Length; ++index)
    {
      weights[index] = int.Parse(weightTexts[index]);
      totalWeight += weights[index];
    }
    // Int Range excludes the max, so the roll runs 1 to the total.
    int roll = UnityEngine.Random.Range(1, totalWeight + 1);
    // Example: weights "1,3" give a total of 4; a roll of 1 picks the first model, and a roll from
    // 2 to 4 picks the second.
    int reached = 0;
    for (int index = 0; index < weights.Length; ++index)
    {
      reached += weights[index];
      if (roll <= reached)
        return models[index];
    }
    // This is reached only when every weight is zero: Range(1, 1) yields 1, which a running total
    // of 0 never reaches.
    return "Prefabs/Role/AIRole";
  }
}

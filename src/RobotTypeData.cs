using System;

/// <summary>
/// One opponent type: weights, probabilities, timings, aim spread and weighted models.
/// </summary>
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

  /// <summary>
  /// Model and modelWeight are parallel comma lists and must have matching lengths.
  /// </summary>
  public string GetModelByWeight()
  {
    string[] strArray1 = this.model.Split(',');
    string[] strArray2 = this.modelWeight.Split(',');
    int[] numArray = new int[strArray2.Length];
    int num1 = 0;
    for (int index = 0; index < strArray2.Length; ++index)
    {
      numArray[index] = int.Parse(strArray2[index]);
      num1 += numArray[index];
    }
    // Int Range excludes the max, so the roll runs 1 to the total.
    int num2 = UnityEngine.Random.Range(1, num1 + 1);
    int num3 = 0;
    for (int index = 0; index < numArray.Length; ++index)
    {
      num3 += numArray[index];
      if (num2 <= num3)
        return strArray1[index];
    }
    // Default prefab when no model is reached.
    return "Prefabs/Role/AIRole";
  }
}

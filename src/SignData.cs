/*
 * Holds one daily bonus row: an id, a type, icon and name strings, a money type and an amount,
 * tied to its JSON and asset paths by the attribute.
 */
using System;

[DataFromJson(typeof (SignDataList), jsonPath = "Assets/Data/Raw/daily_bonus.json", assetPath = "Assets/Data/DailyBonus.asset")]
[Serializable]
public class SignData
{
  public int id;
  public int type;
  public string icon;
  public string name;
  public int moneyType;
  public int count;
}

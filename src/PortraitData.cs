/*
 * Holds one portrait row: numeric id, type, order and getway codes, plus item id and getWayVar
 * strings.
 */
using System;

[DataFromJson(typeof (PortraitDataList), jsonPath = "Assets/Data/Raw/portrait.json", assetPath = "Assets/Data/Portrait.asset")]
[Serializable]
public class PortraitData
{
  public int id;
  public string itemID;
  public int type;
  public int order;
  public int getway;
  public string getWayVar;
}

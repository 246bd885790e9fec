/*
 * Holds one poison ring row of integer settings, namely times, damage values and a radius, read
 * from its JSON table into an asset.
 */
using System;

[DataFromJson(typeof (PoisonRingInfoList), jsonPath = "Assets/Data/Raw/baneZone.json", assetPath = "Assets/Data/PoisonRingInfo.asset")]
[Serializable]
public class PoisonRingInfoData
{
  public int id;
  public int motionlessTime;
  public int mobileTime;
  public int hurtTime;
  public int hurtValue;
  public int radius;
}

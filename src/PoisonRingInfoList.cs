/*
 * Stores the poison ring rows, finds one by id with a linear scan and reports the row count as
 * MaxRing.
 */
using System.Collections;

public class PoisonRingInfoList : AssetData<PoisonRingInfoData>
{
  public PoisonRingInfoData GetPoisonRingInfoById(int id)
  {
    for (int index = 0; index < this.dataList.Count; ++index)
    {
      // The first row with a matching id wins; a missing id gives null.
      if (this.dataList[index].id == id)
        return this.dataList[index];
    }
    return null;
  }

  /// <summary>
  /// This is the number of rows, not the largest id.
  /// </summary>
  public int MaxRing => this.dataList.Count;

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // Each listed key must hold a boxed int.
    Hashtable hashtable = go as Hashtable;
    return new PoisonRingInfoData()
    {
      id = (int) hashtable["id"],
      motionlessTime = (int) hashtable["motionlessTime"],
      mobileTime = (int) hashtable["mobileTime"],
      hurtTime = (int) hashtable["hurtTime"],
      hurtValue = (int) hashtable["hurtValue"],
      radius = (int) hashtable["radius"]
    };
  }
}

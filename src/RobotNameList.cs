/*
 * Loads robot name rows, turning each JSON row's id and name into a RobotName; it adds no lookups
 * of its own.
 */
using System.Collections;

public class RobotNameList : AssetData<RobotName>
{
  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    // The id must be a boxed int, while a missing name just becomes null.
    Hashtable hashtable = go as Hashtable;
    return new RobotName()
    {
      id = (int) hashtable["id"],
      name = hashtable["name"] as string
    };
  }
}

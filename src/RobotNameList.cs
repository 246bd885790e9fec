using System.Collections;

/// <summary>
/// Table of fixed computer opponent names.
/// </summary>
public class RobotNameList : AssetData<RobotName>
{
  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return (object) new RobotName()
    {
      id = (int) hashtable[(object) "id"],
      name = hashtable[(object) "name"] as string
    };
  }
}

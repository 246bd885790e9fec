/*
 * Indexes preload rows by string id and returns the count for an id. InitData or Reset must run
 * after loading, and an unknown id is logged as an error and gives null.
 */
using System.Collections;
using System.Collections.Generic;

public class PreloadList : AssetData<PreloadData>
{
  public Dictionary<string, PreloadData> PreloadDict = new Dictionary<string, PreloadData>();

  public override void ParseRawManual(string jsonString) => base.ParseRawManual(jsonString);

  public void InitData()
  {
    this.PreloadDict.Clear();
    // Add throws if two rows share an id.
    foreach (PreloadData data in this.dataList)
      this.PreloadDict.Add(data.id, data);
  }

  public void Reset()
  {
    this.PreloadDict.Clear();
    // InitData clears the dictionary itself, so Reset rebuilds it from the current rows.
    this.InitData();
  }

  public object getPreloadData(string id)
  {
    if (!this.PreloadDict.ContainsKey(id))
    {
      UnityEngine.Debug.LogError(id);
      return null;
    }
    // The count is returned boxed as object, so callers must unbox it to int.
    return this.PreloadDict[id].count;
  }

  protected override object ConvertData(object go)
  {
    Hashtable hashtable = go as Hashtable;
    return new PreloadData()
    {
      id = hashtable["id"] as string,
      count = (int) hashtable["count"]
    };
  }
}

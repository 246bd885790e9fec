/*
 * Pairs a string id with a count for one row of the preload table.
 */
using System;

[DataFromJson(typeof (PreloadList), jsonPath = "Assets/Data/Raw/preload.json", assetPath = "Assets/Data/Preload.asset")]
[Serializable]
public class PreloadData
{
  public string id;
  public int count;
}

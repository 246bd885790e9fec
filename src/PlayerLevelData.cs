/*
 * Holds one row of the player level table, a level and the experience value stored with it; the
 * attribute gives its JSON source and asset paths.
 */
using System;

[DataFromJson(typeof (PlayerLevelDataList), jsonPath = "Assets/Data/Raw/playerlevel.json", assetPath = "Assets/Resources/Data/PlayerLevelDataList.asset")]
[Serializable]
public class PlayerLevelData
{
  public int level;
  public int expMax;
}

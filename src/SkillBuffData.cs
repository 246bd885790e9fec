/*
 * Holds one skill buff row: an id, a type, an int value and a float value, a time, two
 * superposition settings and an effect path.
 */
using System;

[DataFromJson(typeof (SkillBuffDataList), jsonPath = "Assets/Data/Raw/skill_buff.json", assetPath = "Assets/Data/Skill/SkillBuff.asset")]
[Serializable]
public class SkillBuffData
{
  public int id;
  public int type;
  public int varInt;
  public float varFloat;
  public float time;
  public int superPos;
  public int superPosVar;
  public string effectPath;
}

/*
 * Holds one skill's settings: effects, sounds, timing, range and bullet motion. It also holds two
 * parallel comma-separated strings that pair buff ids with take-effect codes. GetCurrBuffId finds
 * where a take-effect code sits in one list and returns the buff id at the same position in the
 * other.
 */
using System;

[DataFromJson(typeof (SkillInfoList), jsonPath = "Assets/Data/Raw/skill_info.json", assetPath = "Assets/Data/Skill/SkillInfo.asset")]
[Serializable]
public class SkillInfoData
{
  public int id;
  public string itemId;
  public string name;
  public float modelDesaparecerTime;
  public EnumRoleAction action;
  public string effect_openfire;
  public string effect_bullet;
  public string effect_behit;
  public string muzzle_tx001;
  public float coolDown;
  public int atkRange;
  public int atkRangeVar;
  public int count;
  public float cdTime;
  public int atkDistance;
  public int isCombo;
  public string atk;
  public float speed;
  public float bulletAccelerate;
  public float bulletFinalSpeed;
  public string bulletSfx;
  public string bulletHitSfx;
  public string bulletTrajectorySfx;
  public string buffID;
  public string buffTakeEffect;

  public int GetCurrBuffId(EnumBufferTakeEffect takeEffet)
  {
    // Each entry must parse as an int, and a null string makes Split throw.
    int[] buffTakeEffects = Array.ConvertAll<string, int>(this.buffTakeEffect.Split(','), s => int.Parse(s));
    int found = -1;
    for (int index = 0; index < buffTakeEffects.Length; ++index)
    {
      if (buffTakeEffects[index] == (int) takeEffet)
      {
        found = index;
        break;
      }
    }
    int[] buffIds = Array.ConvertAll<string, int>(this.buffID.Split(','), s => int.Parse(s));
    // Example: buffTakeEffect "1,3" and buffID "101,102" with code 3 give position 1 and so 102.
    // An absent code, or a position past the end of the id list, gives -1.
    return found >= 0 && found < buffIds.Length ? buffIds[found] : -1;
  }
}

/// <summary>
/// The `atkRange` column of skill_info.json: 1 spread, 2 burst, 3 melee, 4 roll, 5 thrown, 6 held.
/// </summary>
public enum EnumSkillAtkType
{
    Roll = 4,
}

/// <summary>
/// Skill ids (the `id` column of skill_info.json) that pick a muzzle effect or a held-skill effect.
/// NONE and N_NONE both mean no skill.
/// </summary>
public enum EnumSkillID
{
    NONE = 0,
    N_NONE = NONE,
    HANDGUN = 2001,
    M416 = 2002,
    S1897 = 2003,
    UZI = 2004,
    KAR98K = 2005,
    BAZOOKA = 3005,
    FLAMETHROWER = 3006,
    LASER_GUN = 3010,
    GATLING = 3011,
}

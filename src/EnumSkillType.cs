/// <summary>
/// Skill ids (skill_info.json `id`) of the skills with special handling: the sniper rifle (3003),
/// the mass cast, the napalm flamethrower (same id as EnumSkillID.FLAMETHROWER), the bazooka rocket
/// (3005) and the grenade (6000).
/// </summary>
public enum EnumSkillType
{
    MassSave = 3002,
    SkillRifle = 3003,
    Bazooka = 3005,
    Napalm = 3006,
    Grenade = 6000,
}

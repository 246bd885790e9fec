/// <summary>
/// Animator "state" (and "separation") value of a role, also the `action` column of
/// skill_info.json. Runs that the code range-checks are consecutive: MASS_ONE..MASS_THERE,
/// OPEN_FIRE1..OPEN_FIRE3, ATK_BASEBALLBAT_1..ATK_BASEBALLBAT_3 (EventMultAttack adds to it), and
/// every attack or cast action sits in ATK_SNIPER_START..ATK_THROW_OPERATION, where moving does not
/// switch to RUN.
/// </summary>
public enum EnumRoleAction
{
    NONE = 0,
    IDLE = 1,
    RUN = 2,
    ROLL = 3,
    DEAD = 4,
    CURE = 5,
    CURING = 6,
    CURE_END = 7,
    INDUCT = 8,
    PARACHUTING = 9,
    MASS_ONE = 10,
    MASS_TWO = 11,
    MASS_THERE = 12,
    ATK_SNIPER_START = 13,
    OPEN_FIRE1 = 14,
    OPEN_FIRE2 = 15,
    OPEN_FIRE3 = 16,
    ATK_BASEBALLBAT_1 = 17,
    ATK_BASEBALLBAT_2 = 18,
    ATK_BASEBALLBAT_3 = 19,
    ATK_FLAMERS_START = 20,
    ATK_FLAMERS_ING = 21,
    ATK_FLAMERS_END = 22,
    ATK_LASER_START = 23,
    ATK_LASER_ING = 24,
    ATK_GATLIN_START = 25,
    ATK_GATLIN_ING = 26,
    CAST = 27,
    CASTING = 28,
    ATK_THROW_OPERATION = 29,
}

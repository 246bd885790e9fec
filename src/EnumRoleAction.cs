/// <summary>
/// Animator "state" (and "separation") value of a role, also the `action` column of
/// skill_info.json. Runs that the code range-checks are consecutive: MASS_ONE..MASS_THERE,
/// OPEN_FIRE1..OPEN_FIRE3, ATK_BASEBALLBAT_1..ATK_BASEBALLBAT_3 (EventMultAttack adds to it), and
/// every attack or cast action sits in ATK_SNIPER_START..ATK_THROW_OPERATION, where moving does not
/// switch to RUN.
/// GameMain.InterruptionSupply ends the drinking actions by value: CURE..CURE_END are 20..22.
/// </summary>
public enum EnumRoleAction
{
    NONE = 0,
    IDLE = 1,
    RUN = 2,
    ROLL = 3,
    DEAD = 4,
    INDUCT = 5,
    PARACHUTING = 6,
    MASS_ONE = 7,
    MASS_TWO = 8,
    MASS_THERE = 9,
    CURE = 20,
    CURING = 21,
    CURE_END = 22,
    ATK_SNIPER_START = 23,
    OPEN_FIRE1 = 24,
    OPEN_FIRE2 = 25,
    OPEN_FIRE3 = 26,
    ATK_BASEBALLBAT_1 = 27,
    ATK_BASEBALLBAT_2 = 28,
    ATK_BASEBALLBAT_3 = 29,
    ATK_FLAMERS_START = 30,
    ATK_FLAMERS_ING = 31,
    ATK_FLAMERS_END = 32,
    ATK_LASER_START = 33,
    ATK_LASER_ING = 34,
    ATK_GATLIN_START = 35,
    ATK_GATLIN_ING = 36,
    CAST = 37,
    CASTING = 38,
    ATK_THROW_OPERATION = 39,
}

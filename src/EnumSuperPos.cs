/// <summary>
/// The `buffSuperposition` column of skill_buff.json: what the same buff does when it lands again.
/// Cover restarts it; Replace swaps it for the buff `buffSuperpositionVar`.
/// </summary>
public enum EnumSuperPos
{
    Cover = 1,
    Replace = 2,
}

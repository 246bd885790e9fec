/// <summary>
/// Entries of the `buffTakeEffect` list of skill_info.json: Play puts the buff on the caster when
/// the skill is played, Hit puts it on whoever the skill hits.
/// </summary>
public enum EnumBufferTakeEffect
{
    Play = 1,
    Hit = 2,
}

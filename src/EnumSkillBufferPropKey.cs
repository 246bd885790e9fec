/// <summary>
/// Buff flags of a role; each value equals its EnumBufferType twin.
/// </summary>
public enum EnumSkillBufferPropKey
{
    Blood = (int)EnumBufferType.Blood,
    Deceleration = (int)EnumBufferType.Decele,
    Freezing = (int)EnumBufferType.Freezing,
}

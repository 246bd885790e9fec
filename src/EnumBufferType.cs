/// <summary>
/// The `buffType` column of skill_buff.json. Blood, Decele and Freezing share their values with
/// EnumSkillBufferPropKey, because Role casts one to the other.
/// </summary>
public enum EnumBufferType
{
    Blood = 1,
    Control = 2,
    Decele = 3,
    Freezing = 4,
}

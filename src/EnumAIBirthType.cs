/// <summary>
/// Kind of a birth spot in the map scene; the code names no value.
/// </summary>
public enum EnumAIBirthType
{
}

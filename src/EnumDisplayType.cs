/// <summary>
/// How a role is drawn: normally, hidden (an enemy in grass) or see-through (in grass yourself).
/// </summary>
public enum EnumDisplayType
{
    Visibile,
    InVisible,
    Translucent,
}

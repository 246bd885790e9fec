/// <summary>
/// The `type` column of robotType.json: how a bot behaves.
/// </summary>
public enum EnumRobotType
{
    Normal = 1,
    Brave = 2,
    Insidious = 3,
}

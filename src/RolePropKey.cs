/// <summary>
/// Keys of RoleData.propDict; the value is also the propKey of the map server's prop messages.
/// MoveSpeedPercent is stored in whole percent.
/// </summary>
public enum RolePropKey
{
    Hp = 1,
    MoveSpeed = 2,
    MoveSpeedPercent = 3,
    Durability = 4,
    Level = 5,
}

/// <summary>
/// Where the local player's next shot aims: at the nearest enemy, along the skill joystick, or
/// straight ahead.
/// </summary>
public enum EnumAttackDir
{
    Enemy,
    Joystick,
    Forward,
}

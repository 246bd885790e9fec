/// <summary>
/// What a joystick drives: movement or a skill button.
/// </summary>
public enum EnumJoystickType
{
    Move,
    Skill,
}

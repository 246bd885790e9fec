/// <summary>
/// What a bot is doing now.
/// </summary>
public enum EnumAIAction
{
    Idel,
    SearchRole,
    Roll,
    MoveSafeZone,
    MoveGrass,
    Attack,
}

/// <summary>
/// Chat channel of C2SChat and S2CChat: 1 world, 2 private (friend) chat.
/// </summary>
public enum E_CHAT_CHANNEL
{
    World = 1,
    Private = 2,
}

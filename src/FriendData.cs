/// <summary>
/// One friend of the local player, copied from the server's ProtoCode.PlayerData record. state 0
/// is offline; lastLoginTime and inviteTime are Unix seconds.
/// </summary>
public class FriendData
{
    public int roleID;
    public string headIcon;
    public string headFrame;
    public int level;
    public string name;
    public int state;
    public int lastLoginTime;
    public string inviteMsg;
    public int inviteTime;
}

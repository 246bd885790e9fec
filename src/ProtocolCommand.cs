/// <summary>
/// Command ids of the TCP links (lobby and map) and of the HTTP calls. The id goes into the frame
/// header as a big-endian short, so every value must stay below 32768. Lobby and map share this one
/// id space because one MessageCenter dispatches both links. The stand-in server uses the same enum.
/// Values are fixed explicitly: add new members at the end, never renumber.
/// </summary>
public enum ProtocolCommand
{
    // Login, account and lobby (lobby TCP; Login and AccountBind go over HTTP).
    protobuf_Ping = 1,
    protobuf_ErrorCode = 2,
    protobuf_Login = 3,
    protobuf_AccountBind = 4,
    protobuf_GetRoles = 5,
    protobuf_CreatRole = 6,
    protobuf_EnterGame = 7,
    protobuf_UploadData = 8,
    protobuf_ClearRole = 9,
    protobuf_UpdateInfo = 10,
    protobuf_UpProps = 11,
    protobuf_RedDot = 12,
    protobuf_ChangePhotonServer = 13,
    protobuf_GetCurrentRank = 14,
    protobuf_UnityAD = 15,
    protobuf_UnityADFinish = 16,
    protobuf_GetVitality = 17,
    protobuf_UpdateVitality = 18,
    protobuf_BuyItem = 19,
    protobuf_UseItem = 20,
    protobuf_HeroCompund = 21,
    protobuf_BuyMoney = 22,
    protobuf_ChangeNickName = 23,
    protobuf_GetHeadIconInfo = 24,
    protobuf_ChangeHeadIcon = 25,
    protobuf_GetHeadFrameInfo = 26,
    protobuf_ChangeHeadFrame = 27,
    protobuf_Chat = 28,
    protobuf_AddFriend = 29,

    // Matchmaking (lobby TCP).
    protobuf_GetRoom = 30,
    protobuf_GotRoom = 31,
    protobuf_LeaveQueue = 32,
    protobuf_MapConnection = 33,
    protobuf_BattleEnd = 34,

    // Match (map TCP).
    protobuf_EnterRoom = 35,
    protobuf_PlayerPing = 36,
    protobuf_LoadBegin = 37,
    protobuf_PlayerLoaded = 38,
    protobuf_FightBegin = 39,
    protobuf_FightEnd = 40,
    protobuf_RoomOver = 41,
    protobuf_Reconnect = 42,
    protobuf_RequestMap = 43,
    protobuf_LeaveRoom = 44,
    protobuf_GetAI = 45,
    protobuf_PoisonRing = 46,
    protobuf_CreateAirDrop = 47,
    protobuf_OpenAirDrop = 48,
    protobuf_WaitForPassengerPlane = 49,
    protobuf_PassengerPlaneTakeOff = 50,
    protobuf_PlayerDrop = 51,
    protobuf_PlayerFly = 52,
    protobuf_SetPartModel = 53,
    protobuf_PlayerProp = 54,
    protobuf_PutItem = 55,
    protobuf_RemoveItem = 56,
    protobuf_RefreshDurability = 57,
    protobuf_RefreshHp = 58,
    protobuf_PlayerDead = 59,
    protobuf_GenerateSkillBuff = 60,
    protobuf_RemoveSkillBuff = 61,
    protobuf_RemoveDurativeBuffHit = 62,

    // Friends (lobby TCP).
    protobuf_QueryFriendLists = 63,
    protobuf_DeleteFriend = 64,

    // Vitality rules and state (lobby TCP).
    protobuf_QueryVitality = 65,

    // Treasure boxes (lobby TCP).
    protobuf_OpenPieceBox = 66,
    protobuf_PieceBoxQuery = 67,
}

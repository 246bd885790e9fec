/// <summary>
/// Command ids of the map UDP link. The id is the first field of the datagram header, a big-endian
/// ushort; values stay below 32768. Global, so that the users in MELMEMEX.Conflict.* and the
/// stand-in server all see it.
/// Values are fixed explicitly: add new members at the end, never renumber.
/// </summary>
public enum UdpProtocolCommand
{
    protobuf_PlayerUdpInfo = 1,
    protobuf_PlayerPing = 2,
    protobuf_MapErrorCode = 3,
    protobuf_PlayerPos = 4,
    protobuf_PlayerRotation = 5,
    protobuf_PlayerAction = 6,
    protobuf_PlayerStartMove = 7,
    protobuf_PlayerStopMove = 8,
    protobuf_PlayerView = 9,
    protobuf_PlayerBehaviour = 10,
    protobuf_PlayerFly = 11,
    protobuf_PlayerRoll = 12,
    protobuf_ShootBullet = 13,
    protobuf_ShowCurWeaponModel = 14,
    protobuf_OpenMuzzleEffect = 15,
}

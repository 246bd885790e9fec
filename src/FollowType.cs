/// <summary>
/// What the map camera follows.
/// </summary>
public enum FollowType
{
    Player,
    Plane,
    Parachute,
}

// Used bare by global files and as EnumPlayerDataKey.EnumPlayerPropKey: one type under both names.
global using EnumPlayerPropKey = EnumPlayerDataKey.EnumPlayerPropKey;

namespace EnumPlayerDataKey
{
    /// <summary>
    /// Index into RoleInfo.props, also the Prop.index that the server sends. Sc (soft currency) is
    /// the gold, Hc (hard currency) the diamonds.
    /// </summary>
    public enum EnumPlayerPropKey
    {
        Level = 0,
        Exp = 1,
        Gold = 2,
        Sc = Gold,
        Hc = 3,
    }
}

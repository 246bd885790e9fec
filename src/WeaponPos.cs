/// <summary>
/// Weapon slot indices used as keys of RoleData.weaponIconStateDict (slots 0 to 7).
/// </summary>
public static class WeaponPos
{
    public const int WEAPON_ARMOR = 6;
}

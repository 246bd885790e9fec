/// <summary>
/// Weapon slot (icon index) of a role's items; the melee fist is in slot 0.
/// </summary>
public enum EnumWeaponIcon
{
    Melee = 0,
}

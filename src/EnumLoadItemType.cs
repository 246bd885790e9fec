/// <summary>
/// What the progress circle of CureInfo is counting down: healing, opening a box, or a supply.
/// </summary>
public enum EnumLoadItemType
{
    Cure,
    Box,
    SUPPLY,
}

/// <summary>
/// What the progress circle of CureInfo is counting down: healing (a supply) or opening a box.
/// </summary>
public enum EnumLoadItemType
{
    Cure,
    Box,
    SUPPLY = Cure,
}

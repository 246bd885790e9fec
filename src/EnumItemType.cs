/// <summary>
/// The `type` column of item.json. Items of any other kind (potions, heads, frames, boxes) use 0.
/// </summary>
public enum EnumItemType
{
    Hero = 1,
    Skill = 2,
    Gun = 3,
    Armor = 4,
}

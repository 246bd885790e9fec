/// <summary>
/// The `quality` column of item.json; the code names no value.
/// </summary>
public enum EnumItemQuality
{
}

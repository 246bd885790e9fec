/// <summary>
/// The `id` column of item_refresh.json, set on map item spots in the scene; the code names no
/// value.
/// </summary>
public enum EnumRefreshID
{
}

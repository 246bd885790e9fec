/// <summary>
/// Market tab to open, passed to UIMarket.Refresh: 1 box, 2 store, 3 gold, 4 diamonds.
/// </summary>
public enum MarketType
{
    Store = 2,
    Gold = 3,
    Diamond = 4,
}

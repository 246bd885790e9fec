using System;

/// <summary>
/// One reward of a liveness box: an item id (its icon is UI/Task/itemID) and an amount.
/// </summary>
[Serializable]
public class AwardData
{
    public string itemID;
    public int amount;
}

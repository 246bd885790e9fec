/*
 * Plain record pairing an awarded item's id with its quantity.
 */
using UnityEngine;

public class AwardItemData
{
    public string itemID;
    public int num;
}

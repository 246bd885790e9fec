/*
 * Plain record of one map cell: its id, its world position, and the id of the item placed there,
 * which is empty when there is none.
 */
using UnityEngine;

public class MapCellData
{
    public int id;
    public Vector3 pos = Vector3.zero;
    public string itemID = string.Empty;
}

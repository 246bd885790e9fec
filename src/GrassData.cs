/*
 * Tracks which grid cell a grass object occupies now and which it occupied before. InitData resets
 * all three ids to -1, and ShowLog prints them.
 */
using UnityEngine;

public class GrassData
{
    public int id;
    public int curCellID;
    public int prvCellID;

    public void InitData()
    {
        id = -1;
        curCellID = -1;
        prvCellID = -1;
    }

    public void ShowLog()
    {
        Debug.Log("id:" + id + ", curCellID:" + curCellID + ",prvCellID:" + prvCellID);
    }
}

/*
 * Marks an item spawn point with a refresh id and hides its marker object at start.
 */
using UnityEngine;

public class ItemPosInfo : MonoBehaviour
{
    public GameObject itemPosObj;
    public EnumRefreshID refreshID;

    void Start()
    {
        itemPosObj.SetActive(false);
    }
}

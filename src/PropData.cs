/*
 * Plain record pairing a property index with its value.
 */
using UnityEngine;

public class PropData
{
    public int index;
    public int value;
}

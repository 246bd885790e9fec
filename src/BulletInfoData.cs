/*
 * Plain record pairing a bullet id with its count.
 */
using UnityEngine;

public class BulletInfoData
{
    public int id;
    public int num;
}

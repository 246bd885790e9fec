/*
 * Plain record for one air drop: its id, its landing position, and the start and end points of its
 * flight path.
 */
using UnityEngine;

public class AirDropData
{
    public int id;
    public Vector3 airdropPos;
    public Vector3 startFlyPos;
    public Vector3 endFlyPos;
}

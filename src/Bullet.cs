/*
 * Holds the shared speed, lifetime and hit data that bullet subclasses read.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float lifeTime = 1;
    public float speed = 1;

    public Role sender;
    public int skillID;

    public int comboCount;
    public bool isStop;
}

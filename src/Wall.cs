/*
 * Solid walls handle bullets that enter their trigger according to the bullet's skill: napalm
 * passes through, a bazooka bullet is detonated at its position through SkillManager, and any
 * other bullet returns to the pool at once. Air walls ignore every bullet.
 */
using UnityEngine;
using System.Collections;

public class Wall : MonoBehaviour 
{
    public bool isAir;

    void Start () 
    {

	}

    void OnTriggerEnter(Collider other)
    {
        if (!isAir)
        {
            Bullet bullet = other.transform.GetComponent<Bullet>();
            if (bullet != null)
            {
                if (bullet.skillID == (int)EnumSkillType.Napalm)
                {
                    return;
                }
                else if (bullet.skillID == (int)EnumSkillType.Bazooka)
                {
                    SkillManager.Instance.DoBazookaBullet(bullet, bullet.transform.position);
                }
                else if (bullet.skillID == (int)EnumSkillType.Grenade)
                {
                    // A grenade is stopped rather than recycled at once.
                    bullet.isStop = true;
                    StartCoroutine(HideBullet(bullet));
                }
                else
                {
                    ObjectPool<Bullet>.Instance.RecycleGameObject(bullet);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the stopped grenade out of the pool for one second before returning it.
    /// </summary>
    IEnumerator HideBullet(Bullet bullet)
    {
        yield return new WaitForSeconds(1f);
        ObjectPool<Bullet>.Instance.RecycleGameObject(bullet);
    }
}

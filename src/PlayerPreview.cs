/*
 * Plays a preview character's animation and can attach a weapon to its left hand. Each time the
 * object is enabled, the state is set to idle and a coroutine switches it to INDUCT after five
 * seconds. EventActionOver restarts that same cycle.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EvroLio;

public class PlayerPreview : MonoBehaviour {

    public Animator animator;
    public GameObject l_hand;  
    // Use this for initialization
    void Start () {
	}

    void OnEnable()
    {
        EventActionOver();
    }

    IEnumerator PlayerAnimation()
    {
        yield return new WaitForSeconds(5f);
        animator.SetInteger("state",(int)EnumRoleAction.INDUCT );
    }

    public void EventActionOver()
    {
        animator.SetInteger("state", (int)EnumRoleAction.IDLE );
        StartCoroutine(PlayerAnimation());
    }
    public void InitWeaponData()
    {
        // Loads the arrow model, moves it to the gun model layer and parents a copy under l_hand.
        // Each direct child's transform is then reset, so the model sits at the hand origin.
        if (l_hand != null)
        {
            var prefab = ResourceLoader.Load("Prefabs/Items/Women/CJ_w_weapon_arrow_model") as GameObject;
            prefab.layer = (int)EnumLayer.LYR_GUNMODEL;
            GameObject bullet = NGUITools.AddChild(l_hand, prefab );

            foreach (Transform item in bullet.transform)
            {
                item.localScale = Vector3.one;
                item.localRotation = Quaternion.identity;
                item.localPosition = Vector3.zero;
                item.gameObject.layer = (int)EnumLayer.LYR_GUNMODEL;
            }
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}

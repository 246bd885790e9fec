/*
 * A bullet that applies a lasting buff while a role stays inside its trigger. On entry it applies
 * the buff, through GameMain in multiplayer or directly on the role in AI mode, and records the
 * role id. On exit it removes the buff the same way. On disable it removes the buff from every
 * recorded role found in serverPlayerActorDict.
 */
using UnityEngine;
using EldaTec;
using System.Collections.Generic;

public class DurativeBullet : Bullet {

	public int				bufferID;
	public List<int>		roleIDList										= new List<int>();

	void Start () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        Role actor = other.transform.GetComponent<Role>();

		if (actor == null || actor == GameMain.Instance.localPlayerActor)
        {
            return;
        }

		if (!PlayerData.Instance.isAIModel) {
			//多人模式
			GameMain.Instance.GenerateSkillBuffer (bufferID, actor.roleData.id, sender.roleData.id, skillID, sender.roleData.nickName);
		} else {
			//AI模式
			actor.GenerateSkillBuffer(bufferID, actor.roleData.id, skillID, sender.roleData.nickName);
		}

		// Ids are recorded on every entry, so a role that enters twice appears twice.
		roleIDList.Add (actor.roleData.id);
    }

	void OnTriggerExit(Collider other)
	{
		Role actor = other.transform.GetComponent<Role>();

		if (actor == null || actor == GameMain.Instance.localPlayerActor)
		{
			return;
		}

		if (!PlayerData.Instance.isAIModel) {
			//多人模式
			GameMain.Instance.RemoveDurativeHit (actor.roleData.id, bufferID);
		} else {
			//AI模式
			actor.RemoveDurativeHit (bufferID);
		}

	}

	public void OnDisable()
	{
		for (int i = 0; i < roleIDList.Count; i++) {
			int id = roleIDList [i];

            if (GameMain.Instance.serverPlayerActorDict.ContainsKey(id)) {
				GameMain.Instance.serverPlayerActorDict [id].RemoveDurativeHit (bufferID);
			}
		}

		roleIDList.Clear ();
	}

}

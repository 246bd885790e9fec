/*
 * A trigger volume that applies water effects to roles entering and leaving it. The local player
 * gets the configured "moveSpeed_water" speed factor, river footsteps and the river background
 * sound. AI roles whose master is the local player get the same speed factor, and any role's wave
 * object is shown. Leaving resets the speed to 1 and undoes the rest.
 */
using UnityEngine;

public class River : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
        Role role = other.GetComponent<Role>();
        if(role != null) {
            if (role == GameMain.Instance.localPlayerActor) {
                GameMain.Instance.localPlayerActor.roleData.MoveSpeedPercent = (float)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("moveSpeed_water");
                // Stopping the running sound lets the next step play from the river table.
                SoundManager.Instance.StopAudioPlayerRunSFX();
                role.actor.SetInRiver(true);

                //播放环境背景音
                SoundManager.Instance.GenerateAndPlayAuidoBGM("Audio/bg/river");
            }

            // Only AI roles owned by the local player are slowed; other roles only get the wave.
            if(role.roleData.isAI && role.roleData.masterID == GameMain.Instance.localPlayerActor.roleData.id) {
                role.roleData.MoveSpeedPercent = (float)Singleton<DataManager>.Instance.CurGlobalConfig.getConfig("moveSpeed_water");
            }

            if (role.wave != null) {
                role.wave.SetActive(true);
            }
        }
	}

    void OnTriggerExit(Collider other) {
        Role role = other.GetComponent<Role>();
        if(role != null) {
            if (role == GameMain.Instance.localPlayerActor) {
                // 1 is normal speed.
                GameMain.Instance.localPlayerActor.roleData.MoveSpeedPercent = 1;
                SoundManager.Instance.StopAudioPlayerRunSFX();
                role.actor.SetInRiver(false);

                //告诉客户端退出海域，停止播放环境背景音
                SoundManager.Instance.StopAuioBGM();
            }

            if (role.roleData.isAI && role.roleData.masterID == GameMain.Instance.localPlayerActor.roleData.id) {
                role.roleData.MoveSpeedPercent = 1;
            }

            if (role.wave != null) {
                role.wave.SetActive(false);
            }
        }
    }
}

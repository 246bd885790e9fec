/*
 * Jitters a camera's position for a set time with a strength that fades out. StartShakeEffect sets
 * both timers. LateUpdate then adds a random offset each frame. When the time runs out, Stop
 * clears the timers and the stop callback runs.
 */
using UnityEngine;
using System;

public class CameraShakeEffect : MonoBehaviour {

	public Camera		mainCamera;		//摄像机
	public Vector3		shakeDir		= Vector3.one;			//震动的幅度
	public float		shakeTime		= 0.5f;					//震动的时间
	public Callback		OnShakeStopCallback;					//震动结束时候的回调
	float		currentTime;

	float		totalTime;

	private void Trigger()
	{
		totalTime = shakeTime;
		currentTime = shakeTime;
	}

	public void StartShakeEffect()
	{
		Trigger ();
	}

	public void Stop()
	{
		currentTime = 0;
		totalTime = 0;
	}

	public void UpdateShake()
	{
		if (currentTime > 0 && totalTime > 0)
		{
			// factor falls from 1 to 0; with shakeDir.x = 3 and factor 0.5 the x offset lies in
			// [-0.5, 0.5] after the division by 3.
			float factor = currentTime / totalTime;
			Vector3 shake = Vector3.zero;
			shake.x = UnityEngine.Random.Range (-Mathf.Abs( shakeDir.x) * factor, Mathf.Abs(shakeDir.x) * factor) / 3;
			shake.y = UnityEngine.Random.Range (-Mathf.Abs( shakeDir.y) * factor, Mathf.Abs(shakeDir.y) * factor) / 3;
			shake.z = UnityEngine.Random.Range(-Mathf.Abs( shakeDir.z) * factor, Mathf.Abs(shakeDir.z) * factor) / 3;
			mainCamera.transform.position = mainCamera.transform.position +( shake);
			currentTime -= Time.deltaTime;

		}
		else if (totalTime > 0)
		{
			// A shake has just ended: Stop clears totalTime, so the callback is called once.
			Stop();
			if (OnShakeStopCallback != null)
				OnShakeStopCallback();
		}
	}

	void LateUpdate()
	{
		UpdateShake ();
	}

	void OnEnable()
	{
		
	}

	void Start () {
	
	}
}

/*
 * Widens the camera's field of view up to 12 while stretching. After RestoreCamera it narrows back
 * to the value read in Awake.
 */
using UnityEngine;

public class CameraStretch : MonoBehaviour {

	public Camera mainCamera;
	public int speed = 5;
	bool isStretching;
	float fieldOfView;
	bool isResetStreth = false;

	public void Awake()
	{
		fieldOfView = mainCamera.fieldOfView;
    }

    public void PlayStretch()
	{
		isStretching = true;
		isResetStreth = false;
	}

	public void StopStretch()
	{
		isStretching = false;
	}

	public void RestoreCamera()
	{
		isStretching = false;
		isResetStreth = true;
	}

	void Start () {
	
	}

	void Update () {

		if (isStretching) {
			if (mainCamera.fieldOfView >= 12) {
				isStretching = false;
			} else {
				// Grows by 4 degrees per second.
				mainCamera.fieldOfView += Time.deltaTime * 2 * 2;
			}
		}
		else if (isResetStreth) {
			// With speed 5 this narrows by 15 degrees per second; the clamp below stops it exactly
			// at the saved value.
			mainCamera.fieldOfView -= Time.deltaTime * 3 * speed;
			if (mainCamera.fieldOfView <= fieldOfView) {
				mainCamera.fieldOfView = fieldOfView;
				isResetStreth = false;
			}
		}
	
	}
}

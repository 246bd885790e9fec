/*
 * Moves the camera after a target transform, using a rotation and offset chosen per follow mode.
 * FollowTarget applies the mode's rotation and offset, then calls InitCamera, which snaps to the
 * target and sets isInit so the next Update snaps once more. After that, Update snaps every frame
 * in Plane mode and otherwise eases toward the target. Update does nothing while no target is set
 * or while GameMain reports a camera shake.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	float speed = 5;
    Vector3 offset = new Vector3(0, 85, -70.55f);
    bool isInit = true;

	private Transform target;
    Vector3 offsetPos;
    private Transform mRoot;

	private FollowType followType;

	private Quaternion rotationForPlayer;
	private Vector3 offsetForPlayer;

	private Quaternion rotationForPlane;
	private Vector3 offsetForPlane;

	private Quaternion rotationForParachute;
	private Vector3 offsetForParachute;

	void Awake()
	{
		mRoot = this.transform;

		// Keeps the rotation the camera has in the scene at Awake, so FollowTarget in Player mode
		// can restore it.
		rotationForPlayer = transform.rotation;
		offsetForPlayer = offset;

		rotationForPlane = Quaternion.Euler(90,0,0);
		offsetForPlane = new Vector3(0,150,0);

		rotationForParachute = Quaternion.Euler(90,0,0);
		offsetForParachute = new Vector3(0,80,0);
	}

	public void InitCamera(Transform _target)
    {
        target = _target;
        transform.position = target.position + offset;
        isInit = true;
    }

	public void FollowTarget(FollowType type,Transform targetTF)
	{
		switch (type) {
		case FollowType.Player:
			transform.rotation = rotationForPlayer;
			offset = offsetForPlayer;
			break;
		case FollowType.Plane:
			transform.rotation = rotationForPlane;
			offset = offsetForPlane;
			break;
		case FollowType.Parachute:
			transform.rotation = rotationForParachute;
			offset = offsetForParachute;
			break;
		default:
			break;
		}

		followType = type;
		InitCamera (targetTF);
	}

    void Update()
    {
        if (target == null || GameMain.Instance.isCameraShake)
            return;

        if (isInit)
        {
            isInit = false;
            mRoot.position = target.position + offset;
        }
		else if (followType == FollowType.Plane) {
			mRoot.position = target.position + offset;
		}
		else
		{
			// The factor deltaTime times 5 closes part of the gap each frame; at 60 fps that is
			// about 8% of the remaining distance.
			mRoot.position = Vector3.Lerp(mRoot.position, target.position + offset, Time.deltaTime * speed);
        }
    }
}

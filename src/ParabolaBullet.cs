/*
 * Flies a projectile in an arc to a role's scope position. InitData stores the target and the
 * starting distance. Each FixedUpdate faces the target and tilts upward by up to 60 degrees in
 * proportion to the remaining distance. It then moves forward without overshooting. Within 0.5
 * units it plays the grenade effect and returns itself to the pool.
 */
using UnityEngine;

public class ParabolaBullet : MonoBehaviour {

	public float speed = 15;

	private float distanceToTarget;
	private bool move = true;

	private Vector3	targetPos;
	private int skillID;
	private Role role;

	// Use this for initialization
	void Start () {
	}

	public void InitData(Role _role,int _skillID)
	{
		role = _role;
		skillID = _skillID;
		targetPos = role.roleData.scopePosition;
		distanceToTarget = Vector3.Distance(transform.position, targetPos);
	}

	void FixedUpdate()
	{
		this.transform.LookAt(targetPos);
		float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) *60;
		transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -60, 60), 0, 0);
		{
			float distanceThisFrame = Vector3.Distance(transform.position, targetPos);
			if (distanceThisFrame < 0.5f)
			{
				SkillManager.Instance.PlayEffectGrenade (role, skillID);
				ObjectPool<ParabolaBullet>.Instance.RecycleGameObject (this);
			}
			transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distanceThisFrame));
		}

	}
}

/*
 * Moves a pooled bullet from start to end at a speed that can accelerate toward a cap. The
 * five-argument InitBullet resets this state. LateUpdate then adds speed times deltaTime to the
 * distance travelled and places the bullet at that fraction of the line. On reaching the end, most
 * bullets go back to the pool at once. Skill 3004 instead stops, hides its effect and shows its
 * arrow_down child, and if that child exists, it returns after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GunBullet : Bullet {

	public Vector3 startPos = Vector3.zero;
	public Vector3 endPos = Vector3.zero;
	private float startTime;
	private float bulletAccelerate;
	private float bulletFinalSpeed;
	private float length;
	private float travelled;
	public GameObject effect;

	void Start () {
		
	}

	public void InitBullet( Vector3 sPos, Vector3 ePos, float speed,float bulletAccelerate,float bulletFinalSpeed)
	{
		isStop = false;
		startTime = Time.time;
		startPos = sPos;
		endPos = ePos;
		this.speed = speed;
		this.bulletAccelerate = bulletAccelerate;
		this.bulletFinalSpeed = bulletFinalSpeed;
		length = Vector3.Distance (startPos, endPos);
		travelled = 0;

		if (skillID == 3004) {
			Transform down = transform.Find ("arrow_down");
			if (down != null) {
				down.gameObject.SetActive (false);
			}
		}
	}

	public void InitBullet(Vector3 sPos,Vector3 ePos )
	{
		HOTween.Init();
		TweenParms tp = new TweenParms();
		tp.Prop( "position", ePos );
		tp.Ease( EaseType.Linear );
		tp.OnComplete( OnArrive ); 
		HOTween.To( transform, 2, tp );
	}

	void OnArrive()
	{
		Debug.Log ("OnArrive");
	}

	void LateUpdate()
	{
		if (!isStop) {
			// Acceleration applies until speed reaches a positive bulletFinalSpeed; a cap of zero
			// or less means no limit.
			if (bulletFinalSpeed > 0 && speed >= bulletFinalSpeed) {
				speed = bulletFinalSpeed;
			} else {
				speed += bulletAccelerate * Time.deltaTime;
			}
			
			// Distance covered adds up each frame's time times its speed. For example, 2 s at 10
			// units/s over a length of 40 gives d = 0.5, halfway.
			travelled += speed * Time.deltaTime;
			// A zero length is nudged up so the division below cannot divide by zero.
			if (length == 0) {
				length = 0.0001f;
			}
			float d = travelled / length;
			transform.position = Vector3.Lerp (startPos, endPos, d);


			// Lerp clamps d to 1, so once travelled passes length the position equals endPos
			// exactly.
			if (transform.position == endPos) {
				if (skillID == 3004) {
					isStop = true;
					effect.SetActive (false);

					Transform down = transform.Find ("arrow_down");
					if (down != null) {
						down.gameObject.SetActive (true);

						StartCoroutine (HideBullet ());
					}
				} else {
					ObjectPool<Bullet>.Instance.RecycleGameObject (this);
				}
			}
		}
	}

	IEnumerator HideBullet()
	{
		yield return new WaitForSeconds (1);

		ObjectPool<Bullet>.Instance.RecycleGameObject (this);
	}
}

/*
 * Deactivates its own object time seconds after PlayerMuzzleEffect is called.
 */
using UnityEngine;
using System.Collections;

public class MuzzleEffect : MonoBehaviour {

	public float time = 0;

	void Start () {
	
	}

	public void PlayerMuzzleEffect()
	{
		StartCoroutine (PlayerMuzzleEffectOver ());
	}

	IEnumerator PlayerMuzzleEffectOver()
	{
		yield return new WaitForSeconds (time);

		gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Bullet subtype that adds no behaviour of its own.
 */
using UnityEngine;

public class Fist : Bullet {

	void Start () {
	
	}

	void Update () {
	
	}
}

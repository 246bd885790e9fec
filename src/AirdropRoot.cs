/*
 * Tags a scene object with an integer id; its Start and Update hooks are empty.
 */
using UnityEngine;

public class AirdropRoot : MonoBehaviour {
    public int id;
    void Start()
    {
    }
	
	void Update ()
    {
    }
}

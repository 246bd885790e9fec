/*
 * Tags a spawn point by type and hides its marker object on Start.
 */
using UnityEngine;

public class PlayerBirthInfo : MonoBehaviour {

    public EnumAIBirthType type;
    public GameObject birthObj;

	void Start () {
        birthObj.SetActive(false);
	}
}

/*
 * Grows a set of objects along y like a beam. Awake records each object's starting scale.
 * PlayInfrared flattens y to zero and starts the growth after 0.25 s. Update then adds 12 units
 * per second to y until any object reaches the skill's atkDistance minus 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Infrared : MonoBehaviour {

	public GameObject[] redObj;
	public bool isRunning = false;
	Dictionary<GameObject,Vector3> objScaleDic;
	public SkillInfoData skillInfo;

	// Use this for initialization
	void Awake () {
		objScaleDic = new Dictionary<GameObject,Vector3>(redObj.Length);
		foreach (GameObject go in redObj) {
			objScaleDic.Add (go,go.transform.localScale);
		}
	}

	public void PlayInfrared(int skillID)
	{
		skillInfo = Singleton<DataManager>.Instance.skillInfoList.GetData (skillID);

		foreach (GameObject go in redObj) {
			go.transform.localScale = new Vector3(objScaleDic[go].x,0,objScaleDic[go].z);
		}

		StartCoroutine (DelayRunning ());
	}

	IEnumerator DelayRunning()
	{
		yield return new WaitForSeconds (0.25f);
		isRunning = true;
	}

	public void StopInfrared()
	{
		isRunning = false;
	}

	// Update is called once per frame
	void Update () {
		if (isRunning) {
			foreach (GameObject go in redObj) {
				go.transform.localScale = go.transform.localScale + new Vector3(0,Time.deltaTime * 3 * 2* 2,0);
				// With atkDistance 10, growth stops once y reaches 8, after about 0.67 s.
				if (go.transform.localScale.y >= skillInfo.atkDistance - 2) {
					isRunning = false;
				}
			}
		}
	}
}

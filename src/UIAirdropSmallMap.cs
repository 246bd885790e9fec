/*
 * Keeps one map airliner per airdrop id: StartLiner creates it, and CreateAirDrop and OpenAirDrop
 * show or hide its drop icon. A repeated StartLiner for the same id, or an icon call for an
 * unknown id, does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using EldaTec;

public class UIAirdropSmallMap : MonoBehaviour {
    //地图上飞机的预设
    public GameObject airLinePrefab;
    //飞机列表
    public Dictionary<int, Airliner> airLinerDict = new Dictionary<int, Airliner>();

    // Use this for initialization
    void Start () {
	
	}

    //开始飞行
    public void StartLiner(AirDropData data) {
        if(!airLinerDict.ContainsKey(data.id)) {
            // The new airliner is stored under its id only after StartAirLiner has run.
            GameObject item = UITools.AddChild(gameObject, airLinePrefab);
            Airliner airLiner = item.GetComponent<Airliner>();
            airLiner.name = "airLiner_" + data.id;
            airLiner.gameObject.SetActive(true);
            airLiner.StartAirLiner(data);

            airLinerDict.Add(data.id, airLiner);
        }
    }

    //刷新空投
    public void CreateAirDrop(int id) {
        if (airLinerDict.ContainsKey(id)) {
            airLinerDict[id].ShowAirDropIcon();
        }
    }

    //删除空投
    public void OpenAirDrop(int id) {
        if (airLinerDict.ContainsKey(id)) {
            airLinerDict[id].HideAirDropIcon();
        }
    }
}

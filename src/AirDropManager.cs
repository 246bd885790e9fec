/*
 * Keeps per-id airdrop route data sent by the server and spawns falling crates. StartAirdrop
 * records the drop point and plane route once per id and starts the minimap plane. CreateAirdrop
 * later spawns a crate only for a recorded id and registers it as a map cell under its cell id.
 * ClearAirlinerData and ClearData remove entries from both this dictionary and the minimap's liner
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using EldaTec;

public class AirDropManager : MonoBehaviour
{
    public GameObject airdropPrefab;
    public UIAirdropSmallMap airdropSmallMap;

    public Dictionary<int, AirDropData> airDropDataDict = new Dictionary<int, AirDropData>();

    void Start ()
    {
	
	}

    public void StartAirdrop(int id, ProtoCode.Vector3New airdropPos, ProtoCode.Vector3New startFlyPos, ProtoCode.Vector3New endFlyPos)
    {
        if (!airDropDataDict.ContainsKey(id))
        {
            AirDropData _airDropData = new AirDropData();
            _airDropData.id = id;
            // The server's z goes into y and its y into z, so the ground-plane coordinates sit in
            // x and y for the minimap UI. CreateAirdrop reads .y back as world z.
            _airDropData.airdropPos = new Vector3(airdropPos.x, airdropPos.z, airdropPos.y);
            _airDropData.startFlyPos = new Vector3(startFlyPos.x, startFlyPos.z, startFlyPos.y);
            _airDropData.endFlyPos = new Vector3(endFlyPos.x, endFlyPos.z, endFlyPos.y);
            airDropDataDict.Add(id, _airDropData);
            airdropSmallMap.StartLiner(_airDropData);
        }        
    }   

    public void CreateAirdrop(int airDropID, int id, string itemId, int num, string itemJson = "")
    {
        // A cell id already on the map returns before the minimap is touched.
        if (GameMain.Instance.mapCellDict.ContainsKey(id))
            return;
        airdropSmallMap.CreateAirDrop(airDropID);
        if (airDropDataDict.ContainsKey(airDropID))
        {
            AirDrop _go = UITools.AddChild(this.gameObject, airdropPrefab).GetComponent<AirDrop>();
            _go.gameObject.SetActive(true);
            // The start height is ground level 15.8 plus the configured plane height, e.g. 20
            // gives 35.8. AirDrop then descends back to 15.8.
            float height = 15.8f + (int)DataManager.Instance.CurGlobalConfig.getConfig("airdrop_airplane_height");
            _go.StartDrop(new Vector3(airDropDataDict[airDropID].airdropPos.x, height, airDropDataDict[airDropID].airdropPos.y), airDropID);
            MapCell _mapCell = _go.transform.GetComponent<MapCell>();
            // The prefab must carry both AirDrop and MapCell, and itemId must be a key in
            // itemDict.
            _mapCell.InitCellData(DataManager.Instance.itemDataList.itemDict[itemId], id, num, itemJson);
            GameMain.Instance.mapCellDict.Add(id, _mapCell);
        }
        else
        {
            Debug.Log("[AirDropManager] CreateAirdrop airDropDataDict is not:" + airDropID);
        }
    }

    public void OpenAirDrop(int airDropID)
    {
        airdropSmallMap.OpenAirDrop(airDropID);
    }

    public void ClearData()
    {
        airdropSmallMap.airLinerDict.Clear();
        airDropDataDict.Clear();
    }

    public void ClearAirlinerData(int id)
    {
        airdropSmallMap.airLinerDict.Remove(id);
        airDropDataDict.Remove(id);
    }
}

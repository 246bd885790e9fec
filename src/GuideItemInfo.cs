/*
 * Draws a trail of marker objects along a navigation path from this object's agent to the local
 * player while the in-map guide is searching for an item. Update rebuilds the whole trail every
 * frame while the guide flags allow it. ClearNaveMeshPath removes the trail when the skill step of
 * the guide takes over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EldaTec;

using Random = UnityEngine.Random;
using UnityEngine.AI;

/// <summary>
/// 附加在具体使用导航组件的物体上
/// </summary>
public class GuideItemInfo : MonoBehaviour
{
    public NavMeshAgent agent;
    /// <summary>
    /// 中心topObj
    /// </summary>
    public GameObject itemPosObj;
    public EnumRefreshID refreshID;

    /// <summary>
    /// Markers spawned by the most recent rebuild; both ClearNaveMeshPath and ShowNaveMeshPath
    /// destroy them and empty the list.
    /// </summary>
    List<GameObject> pathList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // All three conditions must hold, so the trail stops being rebuilt as soon as the guide
        // sets isFindItem to false.
        if (Singleton<UIGuideInMap>.Instance != null
            && PlayerData.Instance.isGuiding
            && Singleton<UIGuideInMap>.Instance.isFindItem)
        {
            ShowNaveMeshPath();
        }
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void ClearNaveMeshPath()
    {
        for (int i = 0; i < pathList.Count; i++)
        {
            Destroy(pathList[i].gameObject);
        }
        pathList.Clear();
    }

    private void ShowNaveMeshPath()
    {
        Vector3 sourcePos = this.transform.position;
        NavMeshPath path = new NavMeshPath();
        // If no path is found, the markers from the previous rebuild stay where they are.
        if (agent.CalculatePath(GameMain.Instance.localPlayerActor.transform.position, path))
        {
            Vector3[] vs = path.corners;

            Vector3 targetPos = vs[vs.Length - 1];
            targetPos.y = 15.2f;
            Vector3 dir = targetPos - sourcePos;
            GameObject sampleObj;
            for (int i = 0; i < pathList.Count; i++)
            {
                Destroy(pathList[i].gameObject);
            }
            pathList.Clear();
            // Each pass handles the segment from corner j-1 to corner j, with the start corner
            // flattened to the fixed height 15.2.
            for (int j = 1; j < vs.Length; j++)
            {
                vs[j - 1].y = 15.2f;
                Vector3 pos = vs[j - 1];
                // The first segment measures its markers from this object's own position rather
                // than from the first corner.
                if (j > 1)
                {
                    sourcePos = pos;
                }
                Vector3 endPos = vs[j];
                dir = Vector3.Normalize(endPos - pos);
                // Places one marker every 2 units and leaves out both ends. A 7-unit segment gives
                // 7/2 = 3.5, so i runs 1 to 3 and markers sit 2, 4 and 6 units along it.
                for (int i = 1; i < Vector3.Distance(endPos, pos)/2; i++)
                {
                    // Each marker starts turned 180 degrees about Y, is then turned by the angle
                    // Utils.GetAngle gives for the segment, and is raised 0.2 in world space.
                    sampleObj = Instantiate(GameMain.Instance.guidePath, i*2 * dir + sourcePos, Quaternion.Euler(0, 180f, 0f));
                    float angle = Utils.GetAngle(endPos, pos);
                    sampleObj.transform.Rotate(new Vector3(0, angle, 0));
                    sampleObj.transform.Translate(new Vector3(0, 0.2f, 0), Space.World);
                    pathList.Add(sampleObj);
                }
            }
        }
    }

}

/*
 * Fills an NGUI grid with one cloned row per log string, after clearing the rows already there.
 */
using UnityEngine;
using System.Collections.Generic;
using EvroLio.Utils;

public class LogInfo : MonoBehaviour
{
    public UIGrid grid;

    // 3D 中的哪个GameObject
    public GameObject logItem;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 所有的gridItem
    /// </summary>
    private void ClearAllGridElements()
    {
        // Destroy is deferred to the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        grid.Reposition();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="list"></param>
    public void InitLogInfo(List<string> list)
    {
        ClearAllGridElements();

        // 初始化
        foreach (string info in list)
        {
            // logItem is a template. Each clone is activated so it shows even when the template is
            // kept inactive.
            GameObject tempGo = NGUITools.AddChild(grid.gameObject, logItem.gameObject);
            tempGo.SetActive(true);
            LogItem item = tempGo.GetComponent<LogItem>();
            // Uses the string overload, which fills logLabel alone.
            item.InitLogItem(info);
        }
    }
}

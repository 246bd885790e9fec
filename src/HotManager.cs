using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;

public class HotManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // The server settings name the bundle and its version; a version above the stored one is downloaded.
        if (ServerManager.s_assets_version > PlayerPrefs.GetInt("assets_version"))
        {
            StartCoroutine(DownloadAssetsBundle(ServerManager.s_assets_name, ServerManager.s_assets_version));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 下载AssetsBundle
    /// </summary>
    /// <param name="name"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    public IEnumerator DownloadAssetsBundle(string name, int version)
    {
        // The time value in the query string gives the URL a different value per request.
        string url = string.Format("{0}/{1}/{2}/{3}?{4}", ServerManager.s_web_root, ServerManager.ServerPlatform, "live", name, Utils.GetTimeVar()); //url
        // Bundles are cached by version; passing a higher version than the cached one triggers a
        // fresh download.
        WWW www = WWW.LoadFromCacheOrDownload(url, version); //下载AssetsBundle
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("[HotManager] DownloadAssetsBundle www error: " + www.error + ",url:" + url);
        }
        else
        {
            // The version is stored only after a download succeeds, so a failed one is tried again
            // next time.
            PlayerPrefs.SetInt("assets_version", version);
            Singleton<DataManager>.Instance.InitAssetsBundleData(www.assetBundle);
        }
        www.Dispose();
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    private void DeleteFile(string path, string name)
    {
        // The path and name are joined with a double slash.
        File.Delete(path + "//" + name);
    }

    /// <summary>
    /// 创建文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <param name="info"></param>
    private void CreateFile(string path, string name, string info)
    {
        StreamWriter sw;
        FileInfo t = new FileInfo(path + "//" + name);
        // An existing file is appended to, not overwritten; each call adds one line.
        if (!t.Exists)
        {
            //如果此文件不存在则创建
            sw = t.CreateText();
        }
        else
        {
            //如果此文件存在则打开
            sw = t.AppendText();
        }
        //以行的形式写入信息
        sw.WriteLine(info);
        //关闭流
        sw.Close();
        //销毁流
        sw.Dispose();
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    public System.Collections.ArrayList LoadFile(string path, string name)
    {
        //使用流的形式读取
        StreamReader sr = null;
        // Returns null when the file cannot be opened, and an empty list when it has no lines.
        try
        {
            sr = File.OpenText(path + "//" + name);
        }
        catch (System.Exception)
        {
            return null;
        }
        string line;
        System.Collections.ArrayList arrlist = new System.Collections.ArrayList();
        while ((line = sr.ReadLine()) != null)
        {
            //把每一行存到ArrayList里
            arrlist.Add(line);
        }
        //关闭流
        sr.Close();
        //销毁流
        sr.Dispose();

        return arrlist;
    }

}

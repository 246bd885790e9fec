/*
 * Pairs an error code with a localization key, and ToLocalization turns that key into text through
 * Localization.Get.
 */
using System;
using PureJson;
using EldaTec;


//客户端添加定义
[Serializable]
[DataFromJsonAttribute(typeof(ErrorDefineList), jsonPath = "Assets/Data/Raw/error.json", assetPath = "Assets/Data/ErrorDefineList.asset")]
public class ErrorDefine
{
	public int errorCode;
	public string ids;	//意味着。需要手动添加本地化内容

	public ErrorDefine(int code, string ids)
    {
        this.errorCode = code;
        this.ids = ids;
    }

	public string ToLocalization()
    {
        return Localization.Get(ids);
    }
}

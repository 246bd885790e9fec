using System.Collections;

/// <summary>
/// Error code table from error.json: each code with the localisation key of its message.
/// </summary>
public class ErrorDefineList : AssetData<ErrorDefine>
{
    /// <summary>
    /// ErrorDefine has no parameterless constructor, so rows are built here from errorCode and ids.
    /// </summary>
    protected override object ConvertData(object go)
    {
        Hashtable ht = go as Hashtable;
        return new ErrorDefine((int)ht["errorCode"], ht["ids"] as string);
    }
}

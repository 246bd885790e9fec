using System;

/// <summary>
/// Editor note on a data row class: the folder of its assets, its list class and its raw JSON file.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class EditorDataDirJsonAttribute : Attribute
{
    public EditorDataDirJsonAttribute(string assetDir, Type listType, string rawJsonPath)
    {
    }
}

/*
 * Builds typed record lists from JSON text by reflection. AssetData<T>.ParseRawManual decodes a
 * JSON object and passes each of its values, expected to be a Hashtable, to ConvertData.
 * ConvertData creates a T and copies each entry into the public field whose name, or else whose
 * FieldAliasAttribute alias, equals the key. DataFromJsonAttribute is a class-level tag that
 * carries the record type plus a JSON path and an asset path. Because AssetData is a
 * ScriptableObject, the filled dataList can be kept as a Unity asset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Reflection;
using InJoy.Utils;

[AttributeUsage(AttributeTargets.Class)]//只能加在类名前方
public class DataFromJsonAttribute : Attribute
{
    public string jsonPath;
    public string assetPath;
    public Type assetDataType;
    /// <summary>
    /// Only the record type is set here; jsonPath and assetPath stay null unless they are given as
    /// named arguments where the attribute is applied.
    /// </summary>
    public DataFromJsonAttribute(Type typeOfAssetData)
    {
        assetDataType = typeOfAssetData;
    }
}
//—————————————————————————————————————————————————————————————————————————————————
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]//只能加在字段前方
public class FieldAliasAttribute : Attribute //作用：json中的字段名可以不等于脚本中的成员变量名
{
    public string AliasName;//对应json中的字段名

    public FieldAliasAttribute(string alias)
    {
        AliasName = alias;
    }
    /// <summary>
    /// Scans the public fields of obj's runtime type and returns the first one whose alias equals
    /// aliasName (ordinal, case-sensitive), or null. Since AllowMultiple is false, only attArr[0]
    /// needs checking.
    /// </summary>
    public static FieldInfo GetFieldInfoByAliasName(System.Object obj, string aliasName)
    {
        var type = obj.GetType();
        //查看 obj中的成员变量 
        var ms = type.GetFields();
        foreach (var m in ms)
        {
            var attArr = m.GetCustomAttributes(typeof(FieldAliasAttribute), true) as FieldAliasAttribute[];
            if (attArr.Length > 0)
            {
                var att = attArr[0];
                if (att.AliasName == aliasName)
                {
                    return m;
                }
            }
        }
        return null;
    }
}

public class AssetData<T> : ScriptableObject
{
    public List<T> dataList = new List<T>();
    public Type DataType()
    {
        return typeof(T);
    }

    /// <summary>
    /// Each element is cast to T. An element of another type throws InvalidCastException and leaves
    /// the list only partly refilled.
    /// </summary>
    public void FillWithList(List<System.Object> list)
    {
        dataList.Clear();
        foreach (System.Object o in list)
        {
            dataList.Add((T)o);
        }

    }
    /// <summary>
    /// Keys of the top-level JSON object are discarded and only its values become records. If
    /// decoding does not yield a JsonHashtable, jsonObj is null and the loop throws.
    /// </summary>
    public virtual void ParseRawManual(string jsonString)
    {
      
        dataList.Clear();//清空链表
        JsonHashtable jsonObj = FCJson.jsonDecode(jsonString) as JsonHashtable;
        foreach (System.Object jsonData in jsonObj.ValueList)//包含式循环
        {
            dataList.Add((T)ConvertData(jsonData));
        }
    }

    /// <summary>
    /// Linear search for the first record whose public field key, turned to a string, equals vaule;
    /// returns its index or -1. It throws if no such field exists or the field value is null.
    /// </summary>
    int IsHave(string key, string vaule)
    {
        int index = -1;
        for (int i = 0; i < dataList.Count; i++)
        {
            Type type = DataType();
            T t = dataList[i];
            FieldInfo field = type.GetField(key);
            var keyvalue = field.GetValue(t);
            if (field.GetValue(t).ToString() == vaule)
            {
                index = i;
                break;
            }
        }
        return index;
    }
    /// <summary>
    /// Keys are matched by exact field name first, then by alias. Unknown keys are logged and
    /// skipped, so that field keeps its default. Array values are converted only for string[],
    /// int[] and float[] fields, and ToArray throws unless every element already has that exact
    /// type; arrays bound for any other field type are dropped. Scalar values go straight to
    /// SetValue, which throws when the decoded type cannot be assigned to the field.
    /// </summary>
    protected virtual System.Object ConvertData(System.Object go)
    {
        Hashtable jsonData = go as Hashtable;

        Type type = DataType();

        var data = System.Activator.CreateInstance(type);
        foreach (string key in jsonData.Keys)
        {
            //json中的关键字如果与field的名字不一样，会导致报错，还需要判断类型
            FieldInfo field = type.GetField(key);
            if (field == null)
            {
                field = FieldAliasAttribute.GetFieldInfoByAliasName(data, key);//just a complete way to check the alias names
            }

            if (field == null)
            {
                Debug.LogError(type + " has no field named " + key + " !(Did you use a correct FieldAlias?)");//json文档定义字段和C#定义实体类不匹配时会出错
                continue;
            }

            System.Object value = jsonData[key];

            if (value is ArrayList)
            {
                if (field.FieldType == typeof(string[]))
                {
                    string[] a = ((value as ArrayList).ToArray(typeof(string)) as string[]);

                    field.SetValue(data, a);
                }
                else if (field.FieldType == typeof(int[]))
                {
                    int[] a = ((value as ArrayList).ToArray(typeof(int)) as int[]);
                    field.SetValue(data, a);
                }
                else if (field.FieldType == typeof(float[]))
                {
                    float[] a = ((value as ArrayList).ToArray(typeof(float)) as float[]);
                    field.SetValue(data, a);
                }
            }
            else
            {
                field.SetValue(data, value);
            }
        }
        return data;
    }
}

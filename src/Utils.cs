using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Shared helpers: time texts and stamps, language codes, name and mail checks, error keys and small maths.
/// </summary>
public static class Utils
{
    /// <summary>
    /// IDS key for an error code that the error table does not list.
    /// </summary>
    public const string k_unknownErrorIDS = "IDS_DES_UNKNOWN_ERROR";

    /// <summary>
    /// Spacing of the drop points that NineLatticeData lays out.
    /// </summary>
    private const float k_latticeSpace = 1.5f;

    /// <summary>
    /// Seconds as "mm:ss", or "hh:mm:ss" from an hour up.
    /// </summary>
    public static string GetTimeStr(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int h = seconds / 3600;
        int m = seconds % 3600 / 60;
        int s = seconds % 60;
        return h > 0 ? string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s) : string.Format("{0:D2}:{1:D2}", m, s);
    }

    /// <summary>
    /// Unix time now: in seconds when inSeconds, in milliseconds otherwise.
    /// </summary>
    public static string GetTimeStamp(bool inSeconds = true)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return inSeconds ? ((long)ts.TotalSeconds).ToString() : ((long)ts.TotalMilliseconds).ToString();
    }

    /// <summary>
    /// A value that differs on every call, for a URL's query string.
    /// </summary>
    public static string GetTimeVar()
    {
        return GetTimeStamp(false);
    }

    /// <summary>
    /// The system language's name (SystemLanguage), with ChineseSimplified given as "Chinese".
    /// </summary>
    public static string GetSystemLanguge()
    {
        SystemLanguage language = Application.systemLanguage;
        return language == SystemLanguage.ChineseSimplified ? SystemLanguage.Chinese.ToString() : language.ToString();
    }

    /// <summary>
    /// The system language as a Baidu translation code; English for any language without one.
    /// </summary>
    public static string GetSystemLangugeBaidu()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return "zh";
            case SystemLanguage.ChineseTraditional:
                return "cht";
            case SystemLanguage.Japanese:
                return "jp";
            case SystemLanguage.Korean:
                return "kor";
            case SystemLanguage.French:
                return "fra";
            case SystemLanguage.Spanish:
                return "spa";
            case SystemLanguage.Thai:
                return "th";
            case SystemLanguage.Arabic:
                return "ara";
            case SystemLanguage.Russian:
                return "ru";
            case SystemLanguage.Portuguese:
                return "pt";
            case SystemLanguage.German:
                return "de";
            case SystemLanguage.Italian:
                return "it";
            case SystemLanguage.Dutch:
                return "nl";
            case SystemLanguage.Polish:
                return "pl";
            case SystemLanguage.Vietnamese:
                return "vie";
            default:
                return "en";
        }
    }

    public static void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// The IDS key of an error code from the error table, or k_unknownErrorIDS for a code it does not list.
    /// </summary>
    public static string GetErrorIDS(int errorCode)
    {
        ErrorDefineList errorDefineList = Singleton<DataManager>.Instance.errorDefineList;
        if (errorDefineList != null)
        {
            foreach (ErrorDefine errorDefine in errorDefineList.dataList)
            {
                if (errorDefine.errorCode == errorCode)
                {
                    return errorDefine.ids;
                }
            }
        }
        return k_unknownErrorIDS;
    }

    /// <summary>
    /// A name must hold more than blanks and none of the bad-character rules (matched ignoring case).
    /// </summary>
    public static bool ValidateNewplayerName(string name)
    {
        if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
        {
            return false;
        }
        foreach (string rule in Singleton<DataManager>.Instance.BadCharactersRules)
        {
            if (rule.Length > 0 && name.IndexOf(rule, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsMail(string mail)
    {
        return !string.IsNullOrEmpty(mail) && Regex.IsMatch(mail, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
    }

    /// <summary>
    /// The MD5 of str's UTF-8 bytes, as 32 lower-case hex digits.
    /// </summary>
    public static string Md5Encryt(string str)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            StringBuilder builder = new StringBuilder();
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }
    }

    /// <summary>
    /// A shuffled copy of list (Fisher-Yates); the same random seed gives the same order.
    /// </summary>
    public static List<T> ShuffleList<T>(System.Random random, List<T> list)
    {
        List<T> result = new List<T>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }

    /// <summary>
    /// Drop points around pos: pos itself first, then the eight points of a 3 x 3 lattice on the ground plane.
    /// </summary>
    public static List<Vector3> NineLatticeData(Vector3 pos)
    {
        List<Vector3> list = new List<Vector3>();
        list.Add(pos);
        for (int x = -1; x <= 1; x++)
        {
            for (int z = -1; z <= 1; z++)
            {
                if (x != 0 || z != 0)
                {
                    list.Add(pos + new Vector3(x * k_latticeSpace, 0f, z * k_latticeSpace));
                }
            }
        }
        return list;
    }

    /// <summary>
    /// The heading, in degrees about the y axis, of the way from "from" to "to".
    /// </summary>
    public static float GetAngle(Vector3 to, Vector3 from)
    {
        Vector3 dir = to - from;
        return (float)Math.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// A screen point as a local point of the canvas rect, seen through the canvas camera.
    /// </summary>
    public static Vector2 ScreenPos_to_UGUIPos(RectTransform canvasRect, Vector2 screenPos, TouchEventGameObject touchEvent, Camera uiCamera)
    {
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, screenPos, uiCamera, out pos);
        return pos;
    }
}

using System;
using UnityEngine;

public class Assertion
{
    /// <summary>
    /// Logs format filled in with its single arg only when the condition fails and a
    /// message is given, and returns the condition so callers can branch on it.
    /// </summary>
    public static bool Check(bool condition, string format="", object arg = null)
    {
        if (!condition && !String.IsNullOrEmpty(format))
        {
            Debug.LogError(string.Format(format, arg));
        }

        return condition;
    }

    public static void Fail()
    {
        Debug.LogError("Fatal error!");
    }
}

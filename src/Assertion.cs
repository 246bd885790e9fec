using System;
using UnityEngine;

public class Assertion
{
    /// <summary>
    /// Logs msg1 formatted with the single msg2 argument only when the condition fails and a
    /// message is given, and returns the condition so callers can branch on it.
    /// </summary>
    public static bool Check(bool condi, string msg1="", object msg2 = null)
    {
        if (!condi && !String.IsNullOrEmpty(msg1))
        {
            Debug.LogError(string.Format(msg1, msg2));
        }

        return condi;
    }

    public static void Fail()
    {
        Debug.LogError("Fatal error!");
    }
}

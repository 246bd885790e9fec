/// <summary>
/// Machine translation of chat text. No translation service is reached here: the callback gets the text back
/// at once, marked with the language asked for.
/// </summary>
public static class TranslationOp
{
    /// <summary>
    /// Calls callback(text, result, from, id).
    /// </summary>
    public static void GetSyncTraanslateStr(CommonDelegate.DelegateVoid_String_String_String_String callback, string text, string from, string to, string id)
    {
        callback(text, "[" + to + "] " + text, from, id);
    }
}

namespace InJoy.Utils
{
    /// <summary>
    /// The JSON coder under the library's older name: the same as EvroLio.Utils.FCJson.
    /// </summary>
    public static class FCJson
    {
        public static object jsonDecode(string json)
        {
            return EvroLio.Utils.FCJson.jsonDecode(json);
        }

        public static string jsonEncode(object json)
        {
            return EvroLio.Utils.FCJson.jsonEncode(json);
        }
    }
}

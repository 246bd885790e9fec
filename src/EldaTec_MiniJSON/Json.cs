namespace EldaTec_MiniJSON
{
    /// <summary>
    /// MiniJSON's serialiser; it writes the same text as FCJson.jsonEncode, which reads it back.
    /// </summary>
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return EvroLio.Utils.FCJson.jsonEncode(obj);
        }
    }
}

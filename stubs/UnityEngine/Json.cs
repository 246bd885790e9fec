// Stand-in of the Unity engine: JsonUtility.ToJson, the JSON of an object's serialised fields (public or
// [SerializeField], not static, readonly or [NonSerialized]) as Unity writes them, and its reader for asset bundles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        // The serialised fields, base classes first, up to the engine's own classes.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
                chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && Serialisable(f.FieldType));
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
        }

        static bool Serialisable(Type type)
        {
            Type element = ElementType(type);
            if (element != null)
                return ElementType(element) == null && Serialisable(element);
            // Any struct is accepted here whether or not it carries [Serializable], and a field
            // holding a UnityEngine.Object is left out of the JSON altogether; Unity needs the
            // attribute on a custom struct and writes an engine object reference as its instance
            // ID.
            return type.IsPrimitive || type.IsEnum || type == typeof(string)
                || (!typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericType && (type.IsValueType || type.IsSerializable));
        }

        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first)
                    sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object value, Type type)
        {
            if (type == typeof(string))
                WriteString(sb, (string)value ?? "");
            else if (type == typeof(bool))
                sb.Append((bool)value ? "true" : "false");
            else if (type.IsEnum)
                sb.Append(System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            else if (type == typeof(float))
                sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double))
                sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type.IsPrimitive)
                sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (ElementType(type) != null)
            {
                sb.Append('[');
                int i = 0;
                foreach (object item in (IEnumerable)value ?? new object[0])
                {
                    if (i++ > 0)
                        sb.Append(',');
                    WriteValue(sb, item, ElementType(type));
                }
                sb.Append(']');
            }
            else
                WriteObject(sb, value ?? Activator.CreateInstance(type));
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            sb.Append('"');
        }

        // Sets the fields that the JSON names; the others keep their values.
        static void Fill(object obj, Dictionary<string, object> json)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (json.TryGetValue(f.Name, out object value))
                    f.SetValue(obj, Convert(value, f.FieldType, f.GetValue(obj)));
        }

        static object Convert(object value, Type type, object current)
        {
            if (type == typeof(string))
                return value as string;
            if (type.IsEnum)
                return Enum.ToObject(type, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (type.IsPrimitive)
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            Type element = ElementType(type);
            if (element != null)
            {
                var items = ((List<object>)value).Select(v => Convert(v, element, null)).ToList();
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                }
                return list;
            }
            object obj = current ?? Activator.CreateInstance(type);
            Fill(obj, (Dictionary<string, object>)value);
            return obj;
        }

        // JSON text to objects (string keys), lists, strings, doubles, bools and nulls.
        static object Parse(string json)
        {
            int at = 0;
            object value = ParseValue(json, ref at);
            SkipSpace(json, ref at);
            if (at != json.Length)
                throw new ArgumentException("JSON parse error: text after the value at " + at);
            return value;
        }

        static void SkipSpace(string s, ref int at)
        {
            while (at < s.Length && char.IsWhiteSpace(s[at]))
                at++;
        }

        static void Expect(string s, ref int at, char c)
        {
            SkipSpace(s, ref at);
            if (at >= s.Length || s[at] != c)
                throw new ArgumentException("JSON parse error: '" + c + "' expected at " + at);
            at++;
        }

        static object ParseValue(string s, ref int at)
        {
            SkipSpace(s, ref at);
            if (at >= s.Length)
                throw new ArgumentException("JSON parse error: value expected at " + at);
            char c = s[at];
            if (c == '{')
            {
                var obj = new Dictionary<string, object>();
                at++;
                SkipSpace(s, ref at);
                if (s[at] == '}')
                {
                    at++;
                    return obj;
                }
                do
                {
                    SkipSpace(s, ref at);
                    string key = ParseString(s, ref at);
                    Expect(s, ref at, ':');
                    obj[key] = ParseValue(s, ref at);
                    SkipSpace(s, ref at);
                }
                while (s[at++] == ',');
                if (s[at - 1] != '}')
                    throw new ArgumentException("JSON parse error: '}' expected at " + (at - 1));
                return obj;
            }
            if (c == '[')
            {
                var list = new List<object>();
                at++;
                SkipSpace(s, ref at);
                if (s[at] == ']')
                {
                    at++;
                    return list;
                }
                do
                {
                    list.Add(ParseValue(s, ref at));
                    SkipSpace(s, ref at);
                }
                while (s[at++] == ',');
                if (s[at - 1] != ']')
                    throw new ArgumentException("JSON parse error: ']' expected at " + (at - 1));
                return list;
            }
            if (c == '"')
                return ParseString(s, ref at);
            foreach (var word in new[] { new KeyValuePair<string, object>("true", true), new KeyValuePair<string, object>("false", false), new KeyValuePair<string, object>("null", null) })
            {
                if (string.CompareOrdinal(s, at, word.Key, 0, word.Key.Length) == 0)
                {
                    at += word.Key.Length;
                    return word.Value;
                }
            }
            int start = at;
            while (at < s.Length && "+-0123456789.eE".IndexOf(s[at]) >= 0)
                at++;
            return double.Parse(s.Substring(start, at - start), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static string ParseString(string s, ref int at)
        {
            if (s[at] != '"')
                throw new ArgumentException("JSON parse error: string expected at " + at);
            var sb = new StringBuilder();
            for (at++; s[at] != '"'; at++)
            {
                if (s[at] != '\\')
                {
                    sb.Append(s[at]);
                    continue;
                }
                char e = s[++at];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(at + 1, 4), NumberStyles.HexNumber)); at += 4; break;
                    default: sb.Append(e); break;
                }
            }
            at++;
            return sb.ToString();
        }

        // The parsed tree, for the asset bundle reader.
        internal static Dictionary<string, object> ParseObject(string json)
        {
            return (Dictionary<string, object>)Parse(json);
        }

        internal static void Overwrite(object obj, Dictionary<string, object> json)
        {
            Fill(obj, json);
        }
    }
}

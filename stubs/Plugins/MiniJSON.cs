// Replaces MiniJSON: Deserialize hands on to System.Text.Json (dictionaries, lists, long, double, string, bool, null); Serialize writes the same JSON text MiniJSON writes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                // JsonDocument.Parse enforces its default maximum depth of 64, so deeper nesting
                // throws JsonException and yields null. MiniJSON's own parser has no such limit.
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return Convert(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dict[p.Name] = Convert(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    string raw = e.GetRawText();
                    // This differs from MiniJSON, which parses any number without a '.' as a long
                    // and gives 0 when that parse fails. Here "1e3" gives the double 1000, and an
                    // integer beyond long range gives a double rather than 0.
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, object value)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is string || value is char)
            {
                sb.Append('"');
                foreach (char c in value.ToString())
                {
                    switch (c)
                    {
                        case '"': sb.Append("\\\""); break;
                        case '\\': sb.Append("\\\\"); break;
                        case '\b': sb.Append("\\b"); break;
                        case '\f': sb.Append("\\f"); break;
                        case '\n': sb.Append("\\n"); break;
                        case '\r': sb.Append("\\r"); break;
                        case '\t': sb.Append("\\t"); break;
                        default:
                            if (c >= 32 && c <= 126)
                            {
                                sb.Append(c);
                            }
                            else
                            {
                                sb.Append("\\u").Append(((int)c).ToString("x4"));
                            }
                            break;
                    }
                }
                sb.Append('"');
            }
            else if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                IDictionary dict = (IDictionary)value;
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    Write(sb, entry.Key.ToString());
                    sb.Append(':');
                    Write(sb, entry.Value);
                    first = false;
                }
                sb.Append('}');
            }
            else if (value is IList)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IList)value)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    Write(sb, item);
                    first = false;
                }
                sb.Append(']');
            }
            else if (value is float)
            {
                sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double || value is decimal)
            {
                sb.Append(System.Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int
                || value is uint || value is long || value is ulong)
            {
                sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else
            {
                Write(sb, value.ToString());
            }
        }
    }
}

// Stand-in for MiniJSON: Json.Deserialize/Serialize, handing the work on to System.Text.Json.
// Objects come back as Dictionary<string, object>, arrays as List<object>, whole numbers as long,
// other numbers as double; text that is not JSON gives null.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(Convert(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l))
                        return l;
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
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                    Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null:
                    w.WriteNullValue();
                    break;
                case string s:
                    w.WriteStringValue(s);
                    break;
                case char c:
                    w.WriteStringValue(c.ToString());
                    break;
                case bool b:
                    w.WriteBooleanValue(b);
                    break;
                case float f:
                    w.WriteNumberValue(f);
                    break;
                case double d:
                    w.WriteNumberValue(d);
                    break;
                case decimal m:
                    w.WriteNumberValue(m);
                    break;
                case ulong u:
                    w.WriteNumberValue(u);
                    break;
                case sbyte or byte or short or ushort or int or uint or long:
                    w.WriteNumberValue(System.Convert.ToInt64(value));
                    break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in dict)
                    {
                        w.WritePropertyName(entry.Key.ToString());
                        Write(w, entry.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IEnumerable items:
                    w.WriteStartArray();
                    foreach (object item in items)
                        Write(w, item);
                    w.WriteEndArray();
                    break;
                default:
                    w.WriteStringValue(value.ToString());
                    break;
            }
        }
    }
}

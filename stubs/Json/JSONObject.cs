// Stand-in for the JSON readers the scripts import: PelraRa.Json.JSONObject (read through System.Text.Json)
// and the namespaces BestHTTP, SimpleJSON and CielaSpike, which are imported but not used.
using System.Text.Json;

namespace PelraRa.Json
{
    public class JSONObject
    {
        readonly JsonElement element;

        JSONObject(JsonElement element)
        {
            this.element = element;
        }

        // maxDepth, storeExcessLevels and strict are accepted and have no meaning here.
        public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict)
        {
            element = JsonDocument.Parse(text).RootElement;
        }

        public JSONObject this[string key]
        {
            get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e) ? new JSONObject(e) : null; }
        }

        public JSONObject this[int index]
        {
            get { return element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? new JSONObject(element[index]) : null; }
        }

        public string str
        {
            get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); }
        }
    }
}

// A namespace exists for another assembly only when it holds a type.
namespace BestHTTP { internal static class Marker { } }
namespace SimpleJSON { internal static class Marker { } }
namespace CielaSpike { internal static class Marker { } }

// Stand-in for the JSONObject library: parses with System.Text.Json.
using System.Text.Json;

public class JSONObject
{
    private readonly JsonElement _element;

    public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement) { }

    private JSONObject(JsonElement element) { _element = element; }

    /// <summary>The field's value, or null when the object has no such field.</summary>
    public JSONObject GetField(string name)
    {
        return _element.TryGetProperty(name, out JsonElement value) ? new JSONObject(value) : null;
    }

    public string str
    {
        get { return _element.ValueKind == JsonValueKind.String ? _element.GetString() : _element.GetRawText(); }
    }
}

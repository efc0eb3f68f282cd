// Stand-in for the JSONObject plug-in: a JSON node read from text, with the members that the game
// calls. The parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	private readonly JsonElement _element;

	public JSONObject(string str)
	{
		try
		{
			_element = JsonDocument.Parse(str).RootElement;
		}
		catch (JsonException)
		{
			// Text that is not JSON gives a null node.
		}
	}

	private JSONObject(JsonElement element)
	{
		_element = element;
	}

	public bool IsNull => _element.ValueKind == JsonValueKind.Null || _element.ValueKind == JsonValueKind.Undefined;

	public JSONObject this[string key] =>
		_element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out var value) ? new JSONObject(value) : null;

	public float f => _element.ValueKind == JsonValueKind.Number ? _element.GetSingle() : 0f;

	public string str => _element.ValueKind == JsonValueKind.String ? _element.GetString() : null;

	public List<string> keys => _element.ValueKind == JsonValueKind.Object ? _element.EnumerateObject().Select(p => p.Name).ToList() : null;

	public override string ToString() => IsNull ? "null" : _element.GetRawText();
}

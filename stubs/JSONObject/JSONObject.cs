// Stand-in for the JSONObject asset (asset replacement: called members only); the parsing is
// System.Text.Json's JsonNode.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject {
	// Strings print as written (\" and \\ escaped, other text kept) rather than \u-escaped.
	static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	JsonNode node;

	/// <summary>
	/// Text that is not JSON raises a JsonException.
	/// </summary>
	public JSONObject(string text) {
		node = JsonNode.Parse(text);
	}

	/// <summary>
	/// Adds the field, or replaces it when the name is already there; this must hold an object.
	/// </summary>
	public void SetField(string name, JSONObject value) {
		node.AsObject()[name] = value.node == null ? null : value.node.DeepClone();
	}

	/// <summary>
	/// Compact JSON.
	/// </summary>
	public override string ToString() {
		return node == null ? "null" : node.ToJsonString(Compact);
	}
}

// Stand-in for JSONObject (Defective Studios): parses with System.Text.Json and keeps the tree of nodes.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public delegate void FieldNotFound(string name);

	JsonValueKind kind;
	List<string> keys;
	bool b;
	double n;

	public List<JSONObject> list;
	public string str;
	public float f;

	/// <summary>
	/// storeExcessLevels is ignored, and when maxDepth is zero or less the System.Text.Json default
	/// depth limit of 64 still applies, so deeper nesting throws a JsonException; JSONObject's
	/// default maxDepth of -2 sets no depth limit.
	/// </summary>
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		JsonDocumentOptions options = new JsonDocumentOptions();
		if(!strict)
		{
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
		}
		if(maxDepth > 0)
		{
			options.MaxDepth = maxDepth;
		}

		using(JsonDocument document = JsonDocument.Parse(str, options))
		{
			Read(document.RootElement);
		}
	}

	JSONObject(JsonElement element)
	{
		Read(element);
	}

	void Read(JsonElement element)
	{
		kind = element.ValueKind;
		switch(kind)
		{
		case JsonValueKind.String:
			str = element.GetString();
			break;
		case JsonValueKind.Number:
			n = element.GetDouble();
			f = (float)n;
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			b = kind == JsonValueKind.True;
			break;
		case JsonValueKind.Array:
			list = new List<JSONObject>();
			foreach(JsonElement child in element.EnumerateArray())
			{
				list.Add(new JSONObject(child));
			}
			break;
		case JsonValueKind.Object:
			list = new List<JSONObject>();
			keys = new List<string>();
			foreach(JsonProperty property in element.EnumerateObject())
			{
				keys.Add(property.Name);
				list.Add(new JSONObject(property.Value));
			}
			break;
		}
	}

	public bool IsArray
	{
		get { return kind == JsonValueKind.Array; }
	}

	public int Count
	{
		get { return list == null ? 0 : list.Count; }
	}

	public JSONObject this[int index]
	{
		get { return list[index]; }
	}

	public JSONObject GetField(string name)
	{
		if(keys == null)
		{
			return null;
		}

		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	public bool GetField(ref string field, string name, FieldNotFound fail = null)
	{
		JSONObject node = Find(name, fail);
		if(node == null || node.kind != JsonValueKind.String)
		{
			return false;
		}

		field = node.str;
		return true;
	}

	public bool GetField(ref bool field, string name, FieldNotFound fail = null)
	{
		JSONObject node = Find(name, fail);
		if(node == null || (node.kind != JsonValueKind.True && node.kind != JsonValueKind.False))
		{
			return false;
		}

		field = node.b;
		return true;
	}

	public bool GetField(ref int field, string name, FieldNotFound fail = null)
	{
		JSONObject node = Find(name, fail);
		if(node == null || node.kind != JsonValueKind.Number)
		{
			return false;
		}

		field = (int)node.n;
		return true;
	}

	JSONObject Find(string name, FieldNotFound fail)
	{
		JSONObject node = GetField(name);
		if(node == null && fail != null)
		{
			fail(name);
		}

		return node;
	}
}

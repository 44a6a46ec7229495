// Stand-in for the JSONObject asset (a global-namespace JSON class for Unity): one JSON value,
// parsed and written by Newtonsoft.Json's JToken. Only the members the game calls.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    private readonly JToken token;

    /// <summary>An empty JSON object, to be filled with AddField.</summary>
    public JSONObject()
    {
        token = new JObject();
    }

    /// <summary>
    /// Parses JSON text. maxDepth below 0 means no nesting limit; otherwise deeper text throws a
    /// JsonReaderException. storeExcessLevels and strict are taken for the signature only: the text
    /// is always read as JSON (strings stay strings, dates are not converted), and malformed text throws.
    /// </summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        if (str == null) throw new ArgumentNullException(nameof(str));
        using (var reader = new JsonTextReader(new StringReader(str)))
        {
            reader.DateParseHandling = DateParseHandling.None;
            reader.MaxDepth = maxDepth < 0 ? (int?)null : maxDepth;
            token = JToken.ReadFrom(reader);
            if (reader.Read()) throw new JsonReaderException("Unexpected text after the JSON value.");
        }
    }

    private JSONObject(JToken value)
    {
        token = value;
    }

    public void AddField(string name, int val) { Fields()[name] = val; }
    public void AddField(string name, string val) { Fields()[name] = val; }
    public void AddField(string name, bool val) { Fields()[name] = val; }
    public void AddField(string name, long val) { Fields()[name] = val; }

    /// <summary>The field's value (case-sensitive name), or null when there is no such field.</summary>
    public JSONObject GetField(string name)
    {
        return token is JObject obj && obj.TryGetValue(name, out JToken value) ? new JSONObject(value) : null;
    }

    public bool HasField(string name)
    {
        return token is JObject obj && obj.ContainsKey(name);
    }

    /// <summary>Compact JSON text.</summary>
    public override string ToString()
    {
        return token.ToString(Formatting.None);
    }

    /// <summary>Number of elements of an array or fields of an object; 0 for a plain value.</summary>
    public int Count => token is JContainer c ? c.Count : 0;

    /// <summary>A number as float; 0 for anything else.</summary>
    public float f => IsNumber ? (float)token : 0f;

    /// <summary>A number as long (a fraction is cut off); 0 for anything else.</summary>
    public long i => token.Type == JTokenType.Integer ? (long)token
        : token.Type == JTokenType.Float ? (long)(double)token : 0L;

    /// <summary>A JSON bool; false for anything else.</summary>
    public bool b => token.Type == JTokenType.Boolean && (bool)token;

    /// <summary>A JSON string; null for anything else.</summary>
    public string str => token.Type == JTokenType.String ? (string)token : null;

    /// <summary>The index-th element of an array, or the index-th field value of an object.</summary>
    public JSONObject this[int index]
    {
        get
        {
            if (token is JArray arr) return new JSONObject(arr[index]);
            if (token is JObject obj)
            {
                if (index < 0 || index >= obj.Count) throw new ArgumentOutOfRangeException(nameof(index));
                int n = 0;
                foreach (var prop in obj.Properties())
                    if (n++ == index) return new JSONObject(prop.Value);
            }
            throw new InvalidOperationException("Not a JSON array or object: " + ToString());
        }
    }

    private bool IsNumber => token.Type == JTokenType.Integer || token.Type == JTokenType.Float;

    private JObject Fields()
    {
        return token as JObject ?? throw new InvalidOperationException("AddField needs a JSON object, not: " + ToString());
    }
}

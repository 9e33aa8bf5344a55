// Stand-in for the JSONObject library: parsing is handed to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

public class JSONObject
{
    private readonly JToken token;

    public JSONObject(string json) : this(JToken.Parse(json)) { }
    private JSONObject(JToken token) { this.token = token; }

    public bool HasField(string name) { return token is JObject && ((JObject)token)[name] != null; }
    public JSONObject this[string name] { get { return HasField(name) ? new JSONObject(token[name]) : null; } }
    public string str { get { return token.Type == JTokenType.String ? (string)token : null; } }
}

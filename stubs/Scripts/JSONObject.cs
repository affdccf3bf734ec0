// Stand-in for the JSONObject script: a JSON value parsed from its text, held as a System.Text.Json node.
using System.Text.Json.Nodes;

public class JSONObject
{
    public JSONObject(string str) { node = JsonNode.Parse(str); }

    public JsonNode node { get; private set; }
}

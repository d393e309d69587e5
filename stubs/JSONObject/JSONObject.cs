// Stand-in for the JSONObject library's JSONObject.Serialize, not its code: hands the value on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
    public static string Serialize(object value)
    {
        return JsonSerializer.Serialize(value);
    }
}

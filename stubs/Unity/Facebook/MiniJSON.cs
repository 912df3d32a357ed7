// Stands in for the standalone MiniJSON helper shipped with older Facebook SDKs (global MiniJSON).
using Newtonsoft.Json;

public static class MiniJSON
{
	public static string jsonEncode(object json)
	{
		return JsonConvert.SerializeObject(json);
	}
}

// Stand-in for Prime31's ResultLogger (global namespace): prints a plug-in's result as JSON.
using System.Text.Json;
using UnityEngine;

public static class ResultLogger
{
	public static void logObject(object result)
	{
		Debug.Log(JsonSerializer.Serialize(result));
	}
}

// Stands in for the Google Play OBB Downloader plug-in (global GooglePlayDownloader): this machine
// has no external storage, so there is no expansion file path and nothing to fetch.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		Debug.Log("GooglePlayDownloader: no external storage");
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: nothing to fetch");
	}
}

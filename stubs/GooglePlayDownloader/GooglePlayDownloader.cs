// Stand-in for the Android OBB expansion-file plugin: this machine has no expansion storage and no expansion file.
public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
	}
}

// Stands in for the Android expansion-file downloader plug-in (NoobSDK and its NoobDownloader
// component): the expansion folder comes from the EXPANSION_FILE_PATH setting, the main .obb is
// looked up in that folder, and the start of a download is recorded instead of made.
using System;
using System.IO;
using UnityEngine;

public static class NoobSDK
{
	public static string GooglePublicKey { get; private set; }

	// Set once JavaInitDownloader has been called (for the host to read).
	public static bool DownloadStarted;

	// The expansion-file folder, or null where there is no external storage (setting unset).
	public static string GetExpansionFilePath()
	{
		string path = Environment.GetEnvironmentVariable("EXPANSION_FILE_PATH");
		return string.IsNullOrEmpty(path) ? null : path;
	}

	// The main expansion file ("main.*.obb") in the folder, or null when there is none.
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null || !Directory.Exists(expansionFilePath)) return null;
		string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
		Array.Sort(files, StringComparer.Ordinal);
		return files.Length > 0 ? files[0] : null;
	}

	public static void JavaSetGooglePublicKey(string key) { GooglePublicKey = key; }

	public static void JavaInitDownloader()
	{
		DownloadStarted = true;
		Debug.Log("NoobSDK: expansion file download started");
	}
}

public class NoobDownloader : MonoBehaviour
{
	public string GooglePublicKey;
}

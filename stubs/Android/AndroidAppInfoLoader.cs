// Stand-in for Stan's Assets' AndroidAppInfoLoader: the app's package info, read from the settings file Assets/package.json.
using System.Collections;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The app's package info, as Android's package manager gives it.
/// </summary>
public class PackageAppInfo
{
	public string versionName = string.Empty;
	public string versionCode = string.Empty;
	public string packageName = string.Empty;
}

/// <summary>
/// Loads the app's package info. There is no package manager here: the info is read from
/// Application.dataPath + "/package.json", a JSON object with the string keys "versionName",
/// "versionCode" (a number is read as its text) and "packageName"; a missing file or key leaves
/// the value empty. Like the native call, the load answers on the next frame with PACKAGE_INFO_LOADED.
/// </summary>
public class AndroidAppInfoLoader : SA_Singleton<AndroidAppInfoLoader>
{
	public const string PACKAGE_INFO_LOADED = "package_info_loaded";

	private PackageAppInfo m_packageInfo = new PackageAppInfo();

	/// The loaded package info (the plugin's own spelling).
	public PackageAppInfo PacakgeInfo
	{
		get { return m_packageInfo; }
	}

	public void LoadPackageInfo()
	{
		StartCoroutine(LoadNextFrame());
	}

	private IEnumerator LoadNextFrame()
	{
		yield return null;
		PackageAppInfo info = new PackageAppInfo();
		string path = Application.dataPath + "/package.json";
		if (File.Exists(path))
		{
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
			{
				JsonElement root = document.RootElement;
				info.versionName = ReadString(root, "versionName");
				info.versionCode = ReadString(root, "versionCode");
				info.packageName = ReadString(root, "packageName");
			}
		}
		m_packageInfo = info;
		dispatch(PACKAGE_INFO_LOADED);
	}

	private static string ReadString(JsonElement root, string key)
	{
		JsonElement value;
		if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(key, out value))
		{
			return string.Empty;
		}
		if (value.ValueKind == JsonValueKind.String)
		{
			return value.GetString();
		}
		return value.ValueKind == JsonValueKind.Number ? value.GetRawText() : string.Empty;
	}
}

/*
 * Starts and tracks WWW downloads, storing each one as a WWWUnit in downloadList so later calls
 * can check progress, read the asset bundle or unload it. Download, Unload, getAssetBundle and
 * getAssetBundleUnit build their key as AssetPath plus the asset name. hasAssetBundle,
 * getRemoteAssetBundle, getRemoteAssetWWW and DownloadWWWObj use the string as given, so each
 * family only finds the other's entries when handed the full key. AssetPath is set during
 * CreateInstance, so the prefixed methods rely on the instance coming from there.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class DownloadMgr : MonoBehaviour
{
	public void SetAssetPath()
	{
		TextAsset textAsset = Resources.Load("path", typeof(TextAsset)) as TextAsset;
		StringReader stringReader = new StringReader(textAsset.text);
		string text = string.Empty;
		text = stringReader.ReadLine();
		this.AssetPath = "file://" + Application.dataPath + text;
		DebugConsole.Log("AssetPath:" + this.AssetPath);
		stringReader.Close();
	}

	public static void CreateInstance()
	{
		if (DownloadMgr._Instance != null)
		{
			DebugConsole.LogWarning(string.Concat(new object[]
			{
				"WARNING: DownloadMgr already has an instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
			return;
		}
		GameObject mainEntryObj = SetMainEntryName.GetMainEntryObj();
		DownloadMgr._Instance = mainEntryObj.AddComponent<DownloadMgr>();
		DownloadMgr._Instance.downloadList = new Dictionary<string, WWWUnit>();
		if (DownloadMgr._Instance == null)
		{
			DebugConsole.LogError(string.Concat(new object[]
			{
				"ERROR: DownloadMgr failed to create an instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
		}
		DownloadMgr._Instance.SetAssetPath();
	}

	public static void DestroyInstance()
	{
		if (DownloadMgr._Instance == null)
		{
			DebugConsole.LogWarning(string.Concat(new object[]
			{
				"WARNING: DownloadMgr has no instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
		}
	}

	public static DownloadMgr Instance
	{
		get
		{
			if (DownloadMgr._Instance == null)
			{
				DebugConsole.LogWarning("WARNING: DownloadMgr has no instance METHOD: " + MethodBase.GetCurrentMethod());
				DownloadMgr.CreateInstance();
			}
			return DownloadMgr._Instance;
		}
	}

	public bool hasAssetBundle(string assetName)
	{
		return this.downloadList.ContainsKey(assetName);
	}

	public AssetBundle getAssetBundle(string assetName)
	{
		string key = this.AssetPath + assetName;
		WWWUnit wwwunit;
		if (this.downloadList.TryGetValue(key, out wwwunit))
		{
			return wwwunit._WWW.assetBundle;
		}
		return null;
	}

	public WWWUnit getAssetBundleUnit(string assetName)
	{
		string key = this.AssetPath + assetName;
		WWWUnit result;
		if (this.downloadList.TryGetValue(key, out result))
		{
			return result;
		}
		return null;
	}

	public AssetBundle getRemoteAssetBundle(string assetName)
	{
		string key = assetName;
		WWWUnit wwwunit;
		if (this.downloadList.TryGetValue(key, out wwwunit))
		{
			return wwwunit._WWW.assetBundle;
		}
		return null;
	}

	public WWW getRemoteAssetWWW(string assetName)
	{
		string key = assetName;
		WWWUnit wwwunit;
		if (this.downloadList.TryGetValue(key, out wwwunit))
		{
			return wwwunit._WWW;
		}
		return null;
	}

	public bool isAssetBundleDownloading(string assetName)
	{
		WWWUnit assetBundleUnit = this.getAssetBundleUnit(assetName);
		// True only when the unit exists and its download has completed; an unknown name gives
		// false.
		return !(assetBundleUnit == null) && assetBundleUnit.IsDone;
	}

	public GameObject InstantiateGOFromAB(string assetName)
	{
		WWWUnit assetBundleUnit = this.getAssetBundleUnit(assetName);
		if (assetBundleUnit == null || !assetBundleUnit.IsDone)
		{
			return null;
		}
		// Returns null until the download is done, then clones the bundle's main asset.
		return UnityEngine.Object.Instantiate(assetBundleUnit._WWW.assetBundle.mainAsset) as GameObject;
	}

	public void Unload(string assetName, bool allObjects)
	{
		string key = this.AssetPath + assetName;
		WWWUnit wwwunit;
		if (this.downloadList.TryGetValue(key, out wwwunit))
		{
			// Unloads the bundle, drops the WWW reference and removes the entry, so a later
			// Download of the same name fetches it again.
			wwwunit._WWW.assetBundle.Unload(allObjects);
			wwwunit.ClearRef();
			wwwunit = null;
			this.downloadList.Remove(key);
		}
	}

	public void Download(string assetName)
	{
		this.Download(assetName, null, null, null);
	}

	public void Download(string assetName, GameObject cbObj, string cbMethod, string[] cbMsg)
	{
		string key = this.AssetPath + assetName;
		// A key already present is ignored along with its callback, so only the first caller for a
		// name is notified when it finishes.
		if (this.downloadList.ContainsKey(key))
		{
			return;
		}
		WWWUnit wwwunit = new WWWUnit(key);
		wwwunit.callbackObj = cbObj;
		wwwunit.callbackMethod = cbMethod;
		wwwunit.callbackMsg = cbMsg;
		// The unit is registered before the coroutine starts, so lookups see it at once with
		// IsDone false.
		this.downloadList.Add(key, wwwunit);
		base.StartCoroutine(wwwunit.Download());
	}

	public void DownloadWWWObj(string url)
	{
		if (this.downloadList.ContainsKey(url))
		{
			return;
		}
		WWWUnit wwwunit = new WWWUnit(url);
		this.downloadList.Add(url, wwwunit);
		base.StartCoroutine(wwwunit.Download());
	}

	public string AssetPath;

	public Dictionary<string, WWWUnit> downloadList = null;

	private static DownloadMgr _Instance;
}

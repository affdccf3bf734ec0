/*
 * Loads named groups of resources, each described by a ResFileList component on resListContainer,
 * either from Resources or, in AssetBundleMode, through DownloadMgr. A caller starts a group with
 * PrepareResources, polls CheckResourceAllDone until it returns true, reads single assets with
 * LoadResource and later frees the group with ReleaseRes. In AssetBundleMode loading is
 * asynchronous: each missing bundle is downloaded with AssetDownCallback as its callback, which
 * advances the group's finishedCount until finished is set. The methods that take a list name
 * expect it to have been registered in Init.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
	public static ResourceManager.ResourceMode CurrentMode = ResourceManager.ResourceMode.ResourceMode;

	private static ResourceManager _Instance = null;

	public GameObject resListContainer;

	private Dictionary<string, ResFileList> resourceFileList;

	public static void CreateInstance()
	{
		if (ResourceManager._Instance != null)
		{
			DebugConsole.LogWarning(string.Concat(new object[]
			{
				"WARNING: ResourceManager already has an instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
			return;
		}
		GameObject mainEntryObj = SetMainEntryName.GetMainEntryObj();
		// A ResourceManager already on the main entry object is reused, so one placed there with
		// resListContainer assigned keeps that setting.
		ResourceManager._Instance = mainEntryObj.GetComponent<ResourceManager>();
		if (ResourceManager._Instance == null)
		{
			ResourceManager._Instance = mainEntryObj.AddComponent<ResourceManager>();
		}
		if (ResourceManager._Instance == null)
		{
			DebugConsole.LogError(string.Concat(new object[]
			{
				"ERROR: ResourceManager failed to create an instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
		}
		ResourceManager._Instance.Init();
	}

	public static void DestroyInstance()
	{
		if (ResourceManager._Instance == null)
		{
			DebugConsole.LogWarning(string.Concat(new object[]
			{
				"WARNING: ResourceManager has no instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
		}
	}

	public static ResourceManager Instance
	{
		get
		{
			if (ResourceManager._Instance == null)
			{
				DebugConsole.LogWarning("WARNING: ResourceManager has no instance METHOD: " + MethodBase.GetCurrentMethod());
				ResourceManager.CreateInstance();
			}
			return ResourceManager._Instance;
		}
	}

	public static T LoadResource<T>(string List, string ResName) where T : UnityEngine.Object
	{
		// A list name not registered by Init is refused even in ResourceMode, where the list is
		// not otherwise consulted.
		if (!ResourceManager.Instance.resourceFileList.ContainsKey(List))
		{
			Debug.LogError("[Error] usage error, use PrepareRes to download whole resource first!");
			return (T)((object)null);
		}
		if (ResourceManager.CurrentMode == ResourceManager.ResourceMode.ResourceMode)
		{
			return ResourceManager.LoadResourceFolder<T>(List, ResName);
		}
		if (ResourceManager.CurrentMode == ResourceManager.ResourceMode.AssetBundleMode)
		{
			return ResourceManager.LoadResourceAssetBundle<T>(List, ResName);
		}
		Debug.LogError("[Error] LoadResource mode is wrong: " + ResourceManager.CurrentMode);
		return (T)((object)null);
	}

	private static T LoadResourceAssetBundle<T>(string List, string ResName) where T : UnityEngine.Object
	{
		Debug.Log("LoadResourceAssetBundle:" + ResName);
		WWWUnit assetBundleUnit = DownloadMgr.Instance.getAssetBundleUnit(ResName);
		// The first request for a bundle starts its download and returns null; the list and
		// resource names travel as the callback message so AssetDownCallback can credit the right
		// list.
		if (assetBundleUnit == null)
		{
			string[] msg = new string[]
			{
				List,
				ResName
			};
			DownloadMgr.Instance.Download(ResName, ResourceManager._Instance.gameObject, "AssetDownCallback", msg);
			return (T)((object)null);
		}
		T result = (T)((object)null);
		// While the download is in flight every call returns null; afterwards the bundle's main
		// asset is returned, or null if it is not a T.
		if (!assetBundleUnit.IsDone)
		{
			return (T)((object)null);
		}
		result = (assetBundleUnit._WWW.assetBundle.mainAsset as T);
		return result;
	}

	private static T LoadResourceFolder<T>(string List, string ResName) where T : UnityEngine.Object
	{
		T t = Resources.Load(ResName, typeof(T)) as T;
		Debug.Log("LoadResourceFolder:" + ResName + " ,obj:" + t + " Type:" + typeof(T));
		return t;
	}

	private void Init()
	{
		// Without a container, resourceFileList stays null and every method that reads it throws.
		if (this.resListContainer == null)
		{
			return;
		}
		this.resourceFileList = new Dictionary<string, ResFileList>();
		if (this.resListContainer != null)
		{
			ResFileList[] components = this.resListContainer.GetComponents<ResFileList>();
			for (int i = 0; i < components.Length; i++)
			{
				// Components are keyed by their name field, and two with the same name make Add
				// throw.
				this.resourceFileList.Add(components[i].name, components[i]);
			}
		}
	}

	public void PrepareResources(string[] resListName)
	{
		for (int i = 0; i < resListName.Length; i++)
		{
			Debug.Log(string.Concat(new object[]
			{
				"resListName[",
				i,
				"]:",
				resListName[i]
			}));
			this.PreLoadRes(resListName[i]);
		}
	}

	public bool CheckResourceAllDone(string[] resListName, bool setLoadingCount)
	{
		int num = 0;
		for (int i = 0; i < resListName.Length; i++)
		{
			if (!this.resourceFileList.ContainsKey(resListName[i]))
			{
				Debug.LogError("[Error] CheckResourceAllDone can not find list:" + resListName[i]);
				return false;
			}
			ResFileList resFileList = this.resourceFileList[resListName[i]];
			if (resFileList.finished)
			{
				num++;
			}
		}
		// Progress is the finished fraction, e.g. 2 of 4 lists finished gives 0.5; an unknown list
		// returns false before progress is set, and an empty array gives 0/0, which is NaN as a
		// float, and returns true.
		LoadingMgr.Instance.SetLoadingProgress((float)num / (float)resListName.Length);
		return num >= resListName.Length;
	}

	public void PreLoadRes(string resListName)
	{
		Debug.Log("PreLoadRes:" + resListName);
		if (ResourceManager.CurrentMode == ResourceManager.ResourceMode.ResourceMode)
		{
			// Loading from Resources is synchronous, so the list is marked finished straight away.
			ResFileList resFileList = this.resourceFileList[resListName];
			for (int i = 0; i < resFileList.list.Length; i++)
			{
				ResourceManager.LoadResource<UnityEngine.Object>(resListName, resFileList.list[i]);
			}
			resFileList.finishedCount = resFileList.list.Length;
			resFileList.finished = true;
		}
		else if (ResourceManager.CurrentMode == ResourceManager.ResourceMode.AssetBundleMode)
		{
			ResFileList resFileList2 = this.resourceFileList[resListName];
			resFileList2.finishedCount = 0;
			resFileList2.finished = false;
			for (int j = 0; j < resFileList2.list.Length; j++)
			{
				// Bundles already downloaded are counted here because their callback has already
				// fired; a bundle still downloading is neither counted nor requested again, so the
				// count only reaches the total if that earlier request's callback names this list.
				WWWUnit existingUnit = DownloadMgr.Instance.getAssetBundleUnit(resFileList2.list[j]);
				if (existingUnit != null && existingUnit.IsDone)
				{
					resFileList2.finishedCount++;
				}
				ResourceManager.LoadResource<UnityEngine.Object>(resListName, resFileList2.list[j]);
			}
			// Example: with three bundles of which one is already done, finishedCount is 1 here,
			// and after two callbacks it reaches 3 and finished is set.
			if (resFileList2.finishedCount >= resFileList2.list.Length)
			{
				resFileList2.finished = true;
			}
		}
	}

	public void AssetDownCallback(string[] msg)
	{
		if (msg.Length < 2)
		{
			Debug.LogError("[Error] AssetDownCallback msg is :" + msg);
			return;
		}
		if (!this.resourceFileList.ContainsKey(msg[0]))
		{
			Debug.LogError("[Error] AssetDownCallback can not find list:" + msg[0]);
			return;
		}
		ResFileList resFileList = this.resourceFileList[msg[0]];
		resFileList.finishedCount++;
		if (resFileList.finishedCount >= resFileList.list.Length)
		{
			resFileList.finished = true;
		}
	}

	public void ReleaseRes(string resListName)
	{
		if (ResourceManager.CurrentMode == ResourceManager.ResourceMode.ResourceMode)
		{
			ResFileList resFileList = this.resourceFileList[resListName];
			for (int i = 0; i < resFileList.list.Length; i++)
			{
				Resources.UnloadAsset(ResourceManager.LoadResource<UnityEngine.Object>(resListName, resFileList.list[i]));
			}
			resFileList.finishedCount = 0;
			resFileList.finished = false;
		}
		else if (ResourceManager.CurrentMode == ResourceManager.ResourceMode.AssetBundleMode)
		{
			ResFileList resFileList2 = this.resourceFileList[resListName];
			for (int j = 0; j < resFileList2.list.Length; j++)
			{
				// Unloading with true also destroys objects already loaded from each bundle, and
				// removing the entries makes the next PreLoadRes download again.
				DownloadMgr.Instance.Unload(resFileList2.list[j], true);
			}
			resFileList2.finishedCount = 0;
			resFileList2.finished = false;
		}
	}

	public enum ResourceMode
	{
		ResourceMode,
		AssetBundleMode
	}

	public struct ResourceUnit
	{
		public string AssetBundleName;

		public string ResourceName;
	}
}

/*
 * Keeps one CSVData per file name on a component attached to the shared main entry object. The
 * component is created on first access to Instance, and each table is loaded the first time it is
 * requested. Whether a new table comes from Resources or from DownloadMgr's bundles depends on
 * bUseLocal at the moment of that first request.
 */
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class CSVDataManager : MonoBehaviour
{
	private static CSVDataManager _Instance = null;

	public static bool bUseLocal = true;

	public static void CreateInstance()
	{
		if (CSVDataManager._Instance != null)
		{
			DebugConsole.LogWarning(string.Concat(new object[]
			{
				"WARNING: CSVManager already has an instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
			return;
		}
		GameObject mainEntryObj = SetMainEntryName.GetMainEntryObj();
		CSVDataManager._Instance = mainEntryObj.AddComponent<CSVDataManager>();
		if (CSVDataManager._Instance == null)
		{
			DebugConsole.LogError(string.Concat(new object[]
			{
				"ERROR: CSVManager failed to create an instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
		}
		// CSVList only exists after this call, so GetCsvData depends on the instance having been
		// made through CreateInstance.
		CSVDataManager._Instance.CreateCSVList();
	}

	public static void DestroyInstance()
	{
		if (CSVDataManager._Instance == null)
		{
			DebugConsole.LogWarning(string.Concat(new object[]
			{
				"WARNING: CSVManager has no instance! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
		}
	}

	public static CSVDataManager Instance
	{
		get
		{
			if (CSVDataManager._Instance == null)
			{
				DebugConsole.LogWarning("WARNING: CSVManager has no instance METHOD: " + MethodBase.GetCurrentMethod());
				CSVDataManager.CreateInstance();
			}
			return CSVDataManager._Instance;
		}
	}

	public void CreateCSVList()
	{
		this.CSVList = new Dictionary<string, CSVData>();
	}

	public CSVData GetCsvData(string fileName)
	{
		CSVData csvdata;
		if (!this.CSVList.ContainsKey(fileName))
		{
			// A table that failed to load is still cached, so later calls return the same empty
			// table instead of loading it again.
			csvdata = new CSVData(fileName, CSVDataManager.bUseLocal, null);
			this.CSVList.Add(fileName, csvdata);
			return csvdata;
		}
		if (this.CSVList.TryGetValue(fileName, out csvdata))
		{
			return csvdata;
		}
		return null;
	}

	public Dictionary<string, CSVData> CSVList = null;
}

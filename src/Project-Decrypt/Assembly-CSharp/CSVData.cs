/*
 * Loads a CSV table from a given string, a Resources text asset or a downloaded asset bundle, and
 * indexes its rows by their first field and its columns by header name. The third line of the
 * source is the header, and every line after it is a data row. Lookups go through GetValue or the
 * row indexer. The indexer returns one static CSVSingleUnit that is re-pointed at the requested
 * row on every call, so a unit must be read before the next row lookup on any table.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using We5CsvReader;

public class CSVData
{
	public CSVData(string csvName, bool isLocal, string useThisText)
	{
		this.name = csvName;
		this._Data = new Dictionary<string, ArrayList>();
		StringReader stringReader;
		// Text given directly takes priority over both load paths; isLocal only chooses between
		// Resources and the asset bundle fetched through DownloadMgr.
		if (useThisText != null)
		{
			stringReader = new StringReader(useThisText);
		}
		else if (isLocal)
		{
			TextAsset textAsset = Resources.Load(csvName, typeof(TextAsset)) as TextAsset;
			stringReader = new StringReader(textAsset.text);
		}
		else
		{
			UnityEngine.Object mainAsset = DownloadMgr.Instance.getAssetBundle(csvName).mainAsset;
			if (mainAsset == null)
			{
				DebugConsole.LogWarning(string.Concat(new object[]
				{
					"WARNING: CSVData can not find file:",
					csvName,
					"! METHOD: ",
					MethodBase.GetCurrentMethod()
				}));
				return;
			}
			// The bundle's main asset is cast to CsvElementHolder, and its content is used as the
			// CSV text.
			CsvElementHolder csvElementHolder = (CsvElementHolder)mainAsset;
			stringReader = new StringReader(csvElementHolder.content);
		}
		string text = string.Empty;
		// Reads three lines and keeps the last, so the first two are skipped and the third becomes
		// the header; a source with fewer than three lines leaves text null.
		for (int i = 0; i < 3; i++)
		{
			text = stringReader.ReadLine();
		}
		if (text == null)
		{
			stringReader.Close();
			DebugConsole.LogWarning(string.Concat(new object[]
			{
				"WARNING: CSVData  file:",
				csvName,
				" content is Empty! METHOD: ",
				MethodBase.GetCurrentMethod()
			}));
			return;
		}
		this.headerList = new Dictionary<string, int>();
		ArrayList arrayList = CsvReader.CSVParser(text);
		for (int j = 0; j < arrayList.Count; j++)
		{
			// Each header name maps to its column position, and a repeated header name makes Add
			// throw.
			this.headerList.Add(arrayList[j].ToString(), j);
		}
		while ((text = stringReader.ReadLine()) != null)
		{
			arrayList = CsvReader.CSVParser(text);
			// The first field is the row key, so a repeated key makes Add throw.
			string key = arrayList[0].ToString();
			this._Data.Add(key, arrayList);
		}
		stringReader.Close();
		// The shared unit is published only once a table has fully loaded; the early returns above
		// leave headerList null and currentUnit untouched.
		CSVData.currentUnit = new CSVData.CSVSingleUnit(this);
	}

	~CSVData()
	{
		if (CSVData.currentUnit != null && CSVData.currentUnit.parentRef == this)
		{
			CSVData.currentUnit.parentRef = null;
			CSVData.currentUnit._Data = null;
		}
		foreach (ArrayList arrayList in this._Data.Values)
		{
			arrayList.Clear();
		}
		this._Data.Clear();
		if (this.headerList != null)
		{
			this.headerList.Clear();
		}
		this.headerList = null;
	}

	public static CSVData.CSVSingleUnit currentUnit;

	public Dictionary<string, ArrayList> _Data = null;

	public Dictionary<string, int> headerList = null;

	public string name = string.Empty;

	/// <summary>
	/// Example: table["1001"]["name"] points the shared unit at the row keyed "1001" and then reads
	/// the column whose header is "name"; an unknown key gives null.
	/// </summary>
	public CSVData.CSVSingleUnit this[string row]
	{
		get
		{
			ArrayList arrayList;
			if (this._Data.TryGetValue(row, out arrayList))
			{
				CSVData.currentUnit.parentRef = this;
				CSVData.currentUnit._Data = arrayList;
				return CSVData.currentUnit;
			}
			return null;
		}
	}

	public int GetRowCount()
	{
		return this._Data.Count;
	}

	public string GetValue(int row, string col)
	{
		// The number becomes the key text, so 5 finds the row whose first field is "5", not the
		// fifth row.
		return this.GetValue(row.ToString(), col);
	}

	public string GetValue(string row, string col)
	{
		int num;
		if (!this.headerList.TryGetValue(col, out num))
		{
			return null;
		}
		ArrayList arrayList;
		if (this._Data.TryGetValue(row, out arrayList))
		{
			if (num >= arrayList.Count)
			{
				return null;
			}
			return arrayList[num].ToString();
		}
		else
		{
			return null;
		}
	}

	public string GetValue(string row, int col)
	{
		ArrayList arrayList;
		if (this._Data.TryGetValue(row, out arrayList))
		{
			if (col >= arrayList.Count)
			{
				return null;
			}
			return arrayList[col].ToString();
		}
		else
		{
			return null;
		}
	}

	public class CSVSingleUnit
	{
		public CSVSingleUnit(CSVData myParent)
		{
			this.parentRef = myParent;
		}

		public CSVData parentRef;

		public ArrayList _Data;

		public string this[string row]
		{
			get
			{
				int num;
				if (!this.parentRef.headerList.TryGetValue(row, out num))
				{
					return null;
				}
				if (num >= this._Data.Count)
				{
					return null;
				}
				return this._Data[num].ToString();
			}
		}
	}
}

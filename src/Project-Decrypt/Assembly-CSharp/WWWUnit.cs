/*
 * Wraps one WWW request for the URL in name, which DownloadMgr runs as a coroutine, and records
 * when it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWUnit
{
	public WWWUnit(string path)
	{
		this.name = path;
		this.bIsDone = false;
	}

	public bool IsDone
	{
		get
		{
			return this.bIsDone;
		}
		set
		{
			this.bIsDone = value;
		}
	}

	public IEnumerator Download()
	{
		this._WWW = new WWW(this.name);
		yield return this._WWW;
		// Set once the request completes, whether or not it failed, so IsDone does not mean the
		// bundle is usable.
		this.bIsDone = true;
		if (this.callbackObj != null)
		{
			// DontRequireReceiver means a missing handler method is silently skipped.
			this.callbackObj.SendMessage(this.callbackMethod, this.callbackMsg, SendMessageOptions.DontRequireReceiver);
		}
		yield return null;
		yield break;
	}

	public void Unload(bool flag)
	{
		if (this._WWW != null)
		{
			this._WWW.assetBundle.Unload(flag);
		}
	}

	public UnityEngine.Object[] LoadAll()
	{
		return this._WWW.assetBundle.LoadAll();
	}

	public void ClearRef()
	{
		this._WWW = null;
	}

	public WWW _WWW;

	public GameObject callbackObj;

	public string callbackMethod;

	public string[] callbackMsg;

	public Dictionary<string, AssetBundleRequest> requestList = null;

	private bool bIsDone;

	public string name;
}

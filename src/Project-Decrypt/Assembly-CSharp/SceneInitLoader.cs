/*
 * Downloads a configured asset bundle if needed, waits for it, then adds its main asset as a child
 * of this object, or the object named MainAssetName when useMainAssetName is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneInitLoader : MonoBehaviour
{
	public string MainAssetToLoad;

	public string MainAssetName;

	public bool useMainAssetName;

	private void Start()
	{
		if (!DownloadMgr.Instance.hasAssetBundle(this.MainAssetToLoad))
		{
			DownloadMgr.Instance.Download(this.MainAssetToLoad);
		}
		base.StartCoroutine("Loading");
	}

	public IEnumerator Loading()
	{
		WWWUnit unit = DownloadMgr.Instance.getAssetBundleUnit(this.MainAssetToLoad);
		// Polls once per frame until the download coroutine marks the unit done.
		while (!unit.IsDone)
		{
			yield return null;
		}
		if (this.useMainAssetName)
		{
			GameObject obj = unit._WWW.assetBundle.Load(this.MainAssetName, typeof(GameObject)) as GameObject;
			NGUITools.AddChild(base.gameObject, obj);
		}
		else
		{
			NGUITools.AddChild(base.gameObject, (GameObject)unit._WWW.assetBundle.mainAsset);
		}
		yield break;
	}
}

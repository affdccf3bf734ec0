/*
 * Finds or creates named GameObjects that host manager components, with the main entry object kept
 * alive across scene loads.
 */
using System;
using UnityEngine;

public class SetMainEntryName : MonoBehaviour
{
	public static string MainEntryName = "MainEntry";
	public static string PlayManagerObjName = "PlayManager";
	public static string MsgBoxManagerObjName = "MsgBoxManager";
	public static string PlayWinContainerObjName = "/PlayWindowContainer";

	public static GameObject GetMainEntryObj()
	{
		GameObject gameObject = GameObject.Find(SetMainEntryName.MainEntryName);
		if (gameObject == null)
		{
			gameObject = new GameObject(SetMainEntryName.MainEntryName);
			// Only newly created objects are marked persistent; one found in the scene keeps
			// whatever lifetime it already has.
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		return gameObject;
	}

	public static GameObject GetManagerObjDefault(string name)
	{
		GameObject gameObject = GameObject.Find(name);
		if (gameObject == null)
		{
			// Unlike GetManagerObj, an object created here is not persistent and is destroyed with
			// the scene.
			gameObject = new GameObject(name);
		}
		return gameObject;
	}

	public static GameObject GetManagerObj(string name)
	{
		GameObject gameObject = GameObject.Find(name);
		if (gameObject == null)
		{
			gameObject = new GameObject(name);
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		return gameObject;
	}

	public static string GetLoginIP()
	{
		return "192.168.44.11";
	}
}

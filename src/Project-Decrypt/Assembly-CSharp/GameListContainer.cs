/*
 * Holds inspector-set game entries, each with name, url and isNew, plus finishedCount and finished
 * progress fields.
 */
using System;
using UnityEngine;

public class GameListContainer : MonoBehaviour
{
	public string name;

	public GameListContainer.Data[] dataList;

	public int finishedCount;

	public bool finished;

	[Serializable]
	public class Data
	{
		public string name;

		public string url;

		public bool isNew;
	}
}

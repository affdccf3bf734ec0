/*
 * A named group of resource names whose loading progress ResourceManager tracks.
 */
using UnityEngine;

public class ResFileList : MonoBehaviour
{
	public string name;

	public string[] list;

	public int finishedCount;

	public bool finished;
}

/*
 * Plain holder of a string, a loop flag and a start time.
 */
using UnityEngine;

public class CAudioContent {
	
	public string _oName;
	public bool _loop;
	public float _fStartTime;

}

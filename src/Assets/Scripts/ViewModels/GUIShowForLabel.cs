using UnityEngine;

// one coloured piece of the top frame's broadcast marquee
public class GUIShowForLabel
{
	public string ShowString = string.Empty;
	public Color color = Color.white;
}

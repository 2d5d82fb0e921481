/*
 * Converts colours to and from six-digit hex RGB text, dropping alpha when encoding and setting it
 * opaque when decoding.
 */
using UnityEngine;
using System.Globalization;

public class ColorToHexConverter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static string ColorToHex (Color32 color)
	{
		return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
	}
	
	public static Color HexToColor (string hex)
	{
		// Each channel takes two characters; shorter input throws, and extra characters are
		// ignored.
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32 (r,g,b,255);
	}
}

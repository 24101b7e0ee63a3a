using UnityEngine;

/// <summary>
/// One pair entry, applied when c0 is directly followed by c1.
/// </summary>
[System.Serializable]
public class tk2dFontKerning
{
	public int c0, c1; // eg. ABC, c0 = A, c1 = B
	public float amount; // 'advance' adjustment
}

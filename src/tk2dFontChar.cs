using UnityEngine;

/// <summary>
/// Serializable so Unity saves each glyph's fields with the owning asset.
/// </summary>
[System.Serializable]
public class tk2dFontChar
{
	public Vector3 p0, p1, uv0, uv1;
	public bool flipped;
	public Vector2[] gradientUv = null;

	// for kerning
	public float advance;

	// for trimming and layout 
	public int channel;
}

// Stand-in for the EZ GUI asset: SpriteText (the text and its look kept as state, no rendering).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public float maxWidth;
	public float characterSize = 1f;
	public float lineSpacing = 1f;
	public float characterSpacing;
	public TextAsset font;
	public Material fontMaterial;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public float CharacterSpacing
	{
		get { return characterSpacing; }
		set { characterSpacing = value; }
	}

	public void SetFont(TextAsset iFont, Material iMaterial)
	{
		font = iFont;
		fontMaterial = iMaterial;
	}

	public void SetCharacterSize(float iSize)
	{
		characterSize = iSize;
	}

	public void SetLineSpacing(float iSpacing)
	{
		lineSpacing = iSpacing;
	}
}

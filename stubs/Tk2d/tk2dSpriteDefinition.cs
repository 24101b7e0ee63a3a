// Stand-in for the 2D Toolkit asset: tk2dSpriteDefinition (the name of one sprite of a collection).
[System.Serializable]
public class tk2dSpriteDefinition
{
	public string name;
}

// Stand-in for the 2D Toolkit asset: tk2dSpriteCollectionData (sprite names by id, no textures).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	// Id 0 is the blank sprite a placeholder starts with; a name asked for the first time gets the next id.
	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition> { new tk2dSpriteDefinition { name = string.Empty } };

	private static tk2dSpriteCollectionData defaultCollection;

	public static tk2dSpriteCollectionData Default
	{
		get
		{
			if (defaultCollection == null)
			{
				defaultCollection = EngineHost.CreateAsset("tk2dSpriteCollectionData").AddComponent<tk2dSpriteCollectionData>();
			}
			return defaultCollection;
		}
	}

	public int GetSpriteIdByName(string iName)
	{
		for (int i = 0; i < spriteDefinitions.Count; i++)
		{
			if (spriteDefinitions[i].name == iName)
			{
				return i;
			}
		}
		spriteDefinitions.Add(new tk2dSpriteDefinition { name = iName });
		return spriteDefinitions.Count - 1;
	}

	public tk2dSpriteDefinition GetDefinition(int iSpriteId)
	{
		if (iSpriteId < 0 || iSpriteId >= spriteDefinitions.Count)
		{
			return spriteDefinitions[0];
		}
		return spriteDefinitions[iSpriteId];
	}
}

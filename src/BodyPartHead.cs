using UnityEngine;
using System.Collections;

/// <summary>
/// The boss's head: a limb that also carries the hair, a face accessory and the face expression.
/// </summary>
public class BodyPartHead : BodyPart
{
	public GameObject hairGO;
	public GameObject faceAccessoryGO;
	public tk2dSprite expressionSprite;

	/// <summary>
	/// Shows level iLevel of the expression; false when the face has no such image.
	/// </summary>
	public bool SetExpression(BossExpression iExpression, int iLevel)
	{
		if (expressionSprite == null || iLevel < 0)
		{
			return false;
		}
		// Sprite id 0 is a failed lookup, as GHTool.ChangeSprite treats it.
		int spriteId = expressionSprite.GetSpriteIdByName("Expression_" + iExpression + "_" + iLevel);
		if (spriteId == 0)
		{
			return false;
		}
		expressionSprite.spriteId = spriteId;
		return true;
	}
}

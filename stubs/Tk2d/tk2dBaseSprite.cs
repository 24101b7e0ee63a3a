// Stand-in for the 2D Toolkit asset: tk2dBaseSprite (sprite state only, no rendering).
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public Color _color = Color.white;
	public Vector3 _scale = Vector3.one;
	public int _spriteId = 0;

	public tk2dSpriteCollectionData Collection
	{
		get
		{
			if (collection == null)
			{
				return tk2dSpriteCollectionData.Default;
			}
			return collection;
		}
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return Collection.GetDefinition(_spriteId); }
	}

	public int GetSpriteIdByName(string iName)
	{
		return Collection.GetSpriteIdByName(iName);
	}

	public void SetSprite(tk2dSpriteCollectionData iCollection, int iSpriteId)
	{
		collection = iCollection;
		_spriteId = iSpriteId;
	}

	public Bounds GetBounds()
	{
		// 2D Toolkit takes the bounds from the current sprite definition's mesh, but here they are
		// a box centred on zero and sized only by the absolute scale.
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(_scale.x), Mathf.Abs(_scale.y), 0f));
	}
}

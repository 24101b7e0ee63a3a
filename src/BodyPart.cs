using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One limb of the boss. It knows its boss, where it sat when the boss was made, and the wounds
/// drawn on it; the wound images follow the boss's wound sequence.
/// </summary>
public class BodyPart : MonoBehaviour
{
	public BodyPartType bodyPartType;

	public BossScript bossScript { get; private set; }
	public Vector3 originalPosition { get; private set; }
	public Quaternion originalRotation { get; private set; }

	protected int woundSequence = 0;
	protected Dictionary<WoundID, tk2dSprite> woundSprites = new Dictionary<WoundID, tk2dSprite>();
	private tk2dSprite bodyPartSprite;

	protected virtual void Awake()
	{
		for (Transform t = transform; t != null && bossScript == null; t = t.parent)
		{
			bossScript = t.GetComponent<BossScript>();
		}
		originalPosition = transform.localPosition;
		originalRotation = transform.localRotation;
		bodyPartSprite = GetComponent<tk2dSprite>();
	}

	public tk2dSprite GetBodyPartSprite()
	{
		if (bodyPartSprite == null)
		{
			bodyPartSprite = GetComponent<tk2dSprite>();
		}
		return bodyPartSprite;
	}

	/// <summary>
	/// Each kind of wound is drawn once, as a sprite just in front of the limb.
	/// </summary>
	public void ApplyWound(WoundID iWoundID)
	{
		if (iWoundID == WoundID.None || iWoundID == WoundID.NoWound || woundSprites.ContainsKey(iWoundID))
		{
			return;
		}
		GameObject woundGO = new GameObject("Wound" + iWoundID);
		woundGO.transform.parent = transform;
		woundGO.transform.localPosition = new Vector3(0, 0, GHConst.WOUND_Z);
		woundGO.transform.localRotation = Quaternion.identity;
		woundGO.layer = gameObject.layer;
		woundSprites[iWoundID] = woundGO.AddComponent<tk2dSprite>();
		UpdateWoundSprite(iWoundID);
	}

	public void RemoveAllWounds()
	{
		foreach (tk2dSprite woundSprite in woundSprites.Values)
		{
			if (woundSprite != null)
			{
				Destroy(woundSprite.gameObject);
			}
		}
		woundSprites.Clear();
	}

	public void SetWoundSequence(int iSequence)
	{
		woundSequence = iSequence;
		foreach (WoundID woundID in new List<WoundID>(woundSprites.Keys))
		{
			UpdateWoundSprite(woundID);
		}
	}

	private void UpdateWoundSprite(WoundID iWoundID)
	{
		tk2dSprite woundSprite = woundSprites[iWoundID];
		if (woundSprite != null)
		{
			woundSprite.spriteId = woundSprite.GetSpriteIdByName("Wound_" + iWoundID + "_" + woundSequence);
		}
	}
}

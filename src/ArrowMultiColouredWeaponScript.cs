/*
 * Gives an arrow a random tint on baseSprite at Start, taken from colours, and skips this when
 * baseSprite or its sprite is missing.
 */
using System;
using UnityEngine;

public class ArrowMultiColouredWeaponScript : ArrowWeaponScript
{
	public GameObject 	baseSprite;
	public Color[]		colours;
	public bool			coloursRestrictByLevel;
	public float			colourRestrictPercentage = 0.7f;

	protected Color		myColor = Color.white;
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		
		if (baseSprite == null)
		{
			return;
		}
		
		if (baseSprite.GetComponent<tk2dSprite>() != null)
		{
			// Range excludes its upper bound, so at level 0 with the restriction on, 10 colours
			// times 0.7 give indices 0 to 6.
			int colourNumber = UnityEngine.Random.Range(0, coloursRestrictByLevel && weaponLevelInInt == 0 ? (int)(colours.Length * colourRestrictPercentage) : colours.Length);
			myColor = colours[colourNumber];
			baseSprite.GetComponent<tk2dSprite>().color = myColor;
		}
	}
}

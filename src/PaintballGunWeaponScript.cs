/*
 * A paintball projectile that picks one random colour at start, tints itself, and gives the same
 * colour to the remain it leaves where it sticks.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PaintballGunWeaponScript : FPSWeaponScript
{
	protected override void Start ()
	{
		base.Start ();
		
		//get random colour
		if (colours != null && colours.Length > 0)
		{
			// The integer Range excludes its upper bound, so any index of colours can be chosen.
			myColour = colours[Random.Range(0, colours.Length)];
			
			//set wrapper colour
			gameObject.GetComponent<tk2dSprite>().color = myColour;
		}
	}
	
    public Color[] colours;
    /// <summary>
    /// It stays white when colours is empty.
    /// </summary>
    protected Color myColour = Color.white;

	protected override void AttackObject(GameObject iAttachToObject)
	{
		base.AttackObject (iAttachToObject);
		
		//color the paintball square
		if (currentRemain != null)
		{
			tk2dSprite iAttachSprite = currentRemain.GetComponent<tk2dSprite>();
			if (iAttachSprite != null)
			{
				iAttachSprite.color = myColour;
			}
		}
	}
}

/*
 * Adds node objects whose positions the boomerang manager puts into its flight path.
 */
using System.Text;using UnityEngine;

public class BoomerangWeaponScript : PassThroughWeaponScript 
{
	public GameObject[] nodes;
}

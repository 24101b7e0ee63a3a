/*
 * Adds nothing of its own; all behaviour comes from ShardMakerWeaponScript.
 */
using UnityEngine;

public class PlatesWeaponScript : ShardMakerWeaponScript
{	
}

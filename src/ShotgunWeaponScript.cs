/*
 * Declares a WeaponScript subclass that adds nothing to its base.
 */
using UnityEngine;

public class ShotgunWeaponScript : WeaponScript
{

}

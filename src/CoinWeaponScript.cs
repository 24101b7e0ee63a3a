/*
 * Coin weapon with no touch action; its collision handler only prints a debug message when it
 * touches the object tagged PlaygroundIceCreamTruck.
 */
using UnityEngine;

public class CoinWeaponScript : WeaponScript {
	
	protected bool isCoinOnTruck = false;
	
	public override void WeaponAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		
	}
	
	protected override void OnCollisionEnter( Collision iCollision )
	{
		if(iCollision.gameObject.tag == "PlaygroundIceCreamTruck")
		{
			print("touching coin: ");
		}
	}
}

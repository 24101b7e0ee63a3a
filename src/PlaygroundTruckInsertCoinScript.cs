/*
 * Charges coins for the truck and shows the ice cream cone on success; without enough coins, the
 * boss plays its need-cash action instead.
 */
using UnityEngine;

public class PlaygroundTruckInsertCoinScript : InsertCoinScript
{
	public override void InsertCoinAction()
	{
		if(GameModel.instance.HasEnoughCoins(coinChargedAmount)) {
		base.InsertCoinAction();
		
		PlaygroundTruckScript truckScript = gameObject.GetComponent<PlaygroundTruckScript>();
		if(truckScript != null)
		{
			truckScript.ShowIceCreamCone();
		}
		} else {
			BossScript bossScript = PlayScene.instance.GetCurrentBoss();
			bossScript.PlayNeedCashAction();
		}
	}
}

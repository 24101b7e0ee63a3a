/*
 * Turns bottle hits, reported through the static hitCount, into boss reactions: dizzy partway,
 * then puking.
 */
using UnityEngine;
using System.Collections;

public class LiquorBottleWeaponManager : MultiPrefabWeaponManager
{
	public static int hitCount = 0;
	
	protected int count;
	protected int rndMax;
	protected BossScript bossScript;

	protected override void Start()
	{
		base.Start();
		hitCount = 0;
		count = 0;
		bossScript = PlayScene.instance.GetCurrentBoss();
		rndMax= (int)(Random.value * 5) + 5;
	}
	
	protected override void Update()
	{
		base.Update();

		// count catches up with hitCount one step per frame; each step restarts a 5-second timer
		// that zeroes both counters if hits stop.
		if(hitCount > count)
		{
			if (count > 0)
			{
				StopCoroutine("DelayResetCount");
			}
			StartCoroutine("DelayResetCount", 5f);
			count++;
			// rndMax is 5 to 10; with rndMax 7 the boss turns dizzy at count 4 and pukes when
			// count reaches 8, after which the threshold is re-rolled.
			if(count == rndMax - 3)
			{
				bossScript.PlayDizzyAction();
				print("middle :" + count);
			}
			if(count > rndMax)
			{
				bossScript.PlayPukingAction();
				hitCount = 0;
				count = 0;
				rndMax = (int)(Random.value * 5) + 5;
				print("final :" + count);
			}
		}
	}
	
	private IEnumerator DelayResetCount(float iInterval)
	{
		yield return new WaitForSeconds(iInterval);
		hitCount = 0;
		count = 0;
	}
}

/*
 * Frees the boss from the swing tire, without the fly-to-screen sequence, when a boss body part
 * enters this trigger while the tire reports the boss as seated.
 */
using UnityEngine;

public class PlaygroundSwingBreakScript : MonoBehaviour {
	
	public PlaygroundSwingTireScript playgroundSwingTireScript = null;
	
	void OnTriggerEnter(Collider iCollider)
	{
		if(playgroundSwingTireScript == null) return;
		
		if(playgroundSwingTireScript.isBossInSwing && iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			BossScript boss = PlayScene.instance.GetCurrentBoss();
			if(boss != null){
				playgroundSwingTireScript.DetachBossFromSwingNoFlyToScreen();
			}
		}
		
	}
}

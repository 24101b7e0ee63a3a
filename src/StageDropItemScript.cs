/*
 * Handles a reward item dropped in a stage. It is collected by a touch near it or by CollectNow.
 * It then flies to the HUD coin position while fading, and after FLY_TIME grants its coins,
 * diamonds, hearts or XP and destroys itself. If nobody collects it within autoCollectTimer
 * seconds, it is either destroyed or collected automatically.
 */
using UnityEngine;
using System.Collections;

public class StageDropItemScript : MonoBehaviour {
	public AudioClip collectSound;
	public RewardType iRewardType;	
	protected bool isCollecting = false;
	protected static float FLY_TIME = 0.5f;
	public float collectRadius = 0.45f;
	public float autoCollectTimer = 30.0f;
	public bool disableAutoCollect = true;
	public float amount = 1.0f;
	
	protected void Start() {
		StartCoroutine(StartAutoCollectSoon(autoCollectTimer));
	}
	
	public void CollectNow() {
		CollectItem();
	}
	
	public void TouchBegan(Vector3 iTouchPos) {
		float distSqr = (transform.position - iTouchPos).sqrMagnitude;
		// collectRadius is compared with the squared distance, including z, so the default 0.45
		// accepts touches within about 0.67 units.
		if (distSqr < collectRadius) {
			CollectItem();
		}
	}
	
	protected IEnumerator StartAutoCollectSoon(float iDur) {
		// wait for a while
		yield return new WaitForSeconds(iDur);
		
		// collect
		if (disableAutoCollect) {
			Destroy(gameObject);
		}
		else {
			CollectItem();
		}
	}
	
	protected virtual void CollectItem() {
		// Once collection has begun, this flag turns repeat touches and the auto-collect timer
		// into no-ops. For any other reward type the sound still plays, but the item stays in
		// place.
		if (isCollecting) {
			return;
		}
		isCollecting = true;		
		GHTool.PlaySound(collectSound, 0.5f);
		
		if (iRewardType == RewardType.Coins
			|| iRewardType == RewardType.Diamonds
			|| iRewardType == RewardType.Heart
			|| iRewardType == RewardType.Xp) {
			StartCoroutine(CollectSoon());
		}
	}
	
	protected virtual IEnumerator CollectSoon() {
		yield return new WaitForSeconds(Random.value * 0.5f);
		
		// disable collider if any
		if (collider != null) {
			Destroy(collider);
		}
				
		// HUD
		Vector3 newPos = (Vector3)GameModel.instance.GetMenuCoinPositionInPlayScene();
		newPos.z = -0.54f;
				
		// run animation
		GHTool.MoveTo(gameObject, newPos, FLY_TIME);
		GHTool.FadeTo(gameObject, 0.0f, FLY_TIME);
		
		// Made kinematic so that gravity no longer moves it while MoveTo carries it to the HUD.
		rigidbody.isKinematic = true;
		StartCoroutine(DestroyAndRewardSoon());		
	}
	
	protected virtual IEnumerator DestroyAndRewardSoon() {
		yield return new WaitForSeconds(FLY_TIME);
		
		// update HUD
		if (iRewardType == RewardType.Coins) {
			GameModel.instance.AddCoins(amount, IncomeType.None);
		}
		else if (iRewardType == RewardType.Diamonds) {
			GameModel.instance.AddDiamonds(amount, IncomeType.None);
		}
		else if (iRewardType == RewardType.Heart) {
			// Hearts are truncated to a whole number, so an amount of 1.9 gives 1.
			GameModel.instance.AddHearts((int)amount, IncomeType.None);
		}
		else if (iRewardType == RewardType.Xp) {
			GameModel.instance.AddXP(amount);
		}
		
		GHTool.PlaySound(collectSound, 0.5f);
		// destroy self
		Destroy(gameObject);
	}
	
	// for validation
	public void Selected() {
		Debug.Log("Selected", this);
	}
}

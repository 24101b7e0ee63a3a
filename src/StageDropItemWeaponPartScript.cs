/*
 * Specialises the drop item for weapon parts. It shrinks to DROPPED_SIZE, tints its bottom image
 * with a random colour from colors, and moves itself back to the boss's head if it strays too far.
 * On collection it spawns a HUD weapon-part item at its own position in the same colour and
 * reports the pair through spawnItemDelegate. It then initialises that item with the preset part
 * or one picked by the game model, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class StageDropItemWeaponPartScript : StageDropItemScript {
	public delegate void SpawnItemDelegate(GameObject original, GameObject spawned);
	
	public Color[] colors;
	public tk2dSprite bottomImage;
	protected WeaponPartID weaponPartToSpawn = WeaponPartID.None;
	private Transform theTransform;
	
	protected static Vector3 DROPPED_SIZE = new Vector3(0.4f, 0.4f, 0.4f);
	private Color thisColor;
	public SpawnItemDelegate spawnItemDelegate = null;
	
	void Start() {
		thisColor = new Color(1, 1, 1, 1);
		// An empty colors array leaves the tint white.
		if (colors.Length > 0) {
			thisColor = colors[Random.Range(0, colors.Length)];
		}
		if (bottomImage != null) {
			bottomImage.color = thisColor;
		}
		gameObject.transform.localScale = DROPPED_SIZE;
		theTransform = transform;
		StartCoroutine(CheckIfDropOutOfStageEnum());
	}
	
	private IEnumerator CheckIfDropOutOfStageEnum() {
		while (gameObject.active) {
			yield return new WaitForSeconds(1f);
			if (theTransform != null) {
				float distanceToOrign = theTransform.position.sqrMagnitude;
				// Checked once a second: a sqrMagnitude above 100 means more than 10 units from
				// the world origin. For example, a part at (8, 7, 0) has 113 and is moved back.
				if (distanceToOrign > 10f*10f && PlayScene.instance.GetCurrentBoss() != null) {
					transform.position = PlayScene.instance.GetCurrentBoss().headTransform.position;
				}
			}
		}
	}	
	
	public void SetContents(WeaponPartID weaponPartID) {
		weaponPartToSpawn = weaponPartID;
	}
		
	protected override void CollectItem() {
		print("AAAAA");
		if (isCollecting) {
			return;
		}
		isCollecting = true;		
		GHTool.PlaySound(collectSound, 0.5f);
		if (iRewardType == RewardType.WeaponPart) {
			StartCoroutine(CollectSoon());
		}
	}
	
	protected override IEnumerator CollectSoon() {
		if (isCollecting) {
			yield return new WaitForSeconds(Random.value * 0.5f);
			
			// disable collider if any
			if (collider != null) {
				Destroy(collider);
			}
			
			GameObject weaponPartItemPrefab = Resources.Load("HUD/WeaponPartItem") as GameObject;
			GameObject weaponPartItemGO = GHTool.CreateHUDPrefab(weaponPartItemPrefab, gameObject.transform.position, thisColor);
			var weaponPartItem = weaponPartItemGO.GetComponent<WeaponPartItemScript>();
			weaponPartItem.transform.localScale = DROPPED_SIZE;
			if (spawnItemDelegate != null) {
				spawnItemDelegate(gameObject, weaponPartItemGO);
			}
			// WeaponPartID.None, the default when SetContents was not called, means the game model
			// chooses the part at collection time.
			if (weaponPartToSpawn != WeaponPartID.None) {
				weaponPartItem.InitScript(weaponPartToSpawn, false);
			}
			else {
				weaponPartItem.InitScript(GameModel.instance.PickBossDroppedWeaponPart(), false);
			}
			
			// destroy itself when done
			Destroy(gameObject);
		}
		yield return null;
	}
}

using UnityEngine;

public class WeaponPartStageObjectScript : StageObjectScript
{
	public WeaponPartID weaponPartID;
	public WeaponPartInfo weaponPartInfo;
	
	public bool showReward = false;

	public WeaponPartStageObjectScript()
	{
	}
	
	protected override void Start()
	{
		base.Start();
		
		// Resolved in Start, so ClickAction must not run before this.
		this.weaponPartInfo = GameModel.instance.GetWeaponPartInfo(this.weaponPartID);
	}

	protected override void Update()
	{
		base.Update();
	}
	
	protected override void ClickAction(Vector3 iBeganPos,  Vector3 iCurrentPos)
	{
		//Tell its WeaponPartInfo that it has been discovered, then remove itself from the play scene
		this.weaponPartInfo.MakeWeaponPartFound();
		
        // Destroy is deferred to the end of the frame, so the rest of this method still runs.
        Destroy(this.gameObject);
        GHTool.PlaySound(Sound.soundPurchase);
		
		//Show its associated WeaponPartItemScript HUD - overlay allowing player to equip WeaponPart to her collection
		GameObject go = (GameObject)Resources.Load("HUD/WeaponPartItem");
		GameObject weaponPartItemGO = GHTool.CreateHUDPrefab(go, new Vector2(0f, 0f));
		WeaponPartItemScript weaponPartItemScript = weaponPartItemGO.GetComponent<WeaponPartItemScript>();
		
		// The HUD adds the part to the collection; this script only marks it found.
		weaponPartItemScript.InitScript(this.weaponPartID, showReward);
	}
	
	protected override void SwipeAction(Vector2 iSwipeNormalizedDirection, float iSwipeForce)
	{
	}
}

using UnityEngine;

/// <summary>
/// What the workshop's prefabs carry beyond the placeholders their fields get: the workshop panel
/// has the name the narrator finds it by, its rows are list items, and the part that the boss
/// drops (PlayScene.gameDropItemPrefab) is a weapon part pick-up.
/// </summary>
public static class WorkshopPrefabs
{
	// Called for each behaviour once its fields are filled, before its Awake.
	public static void Dress(MonoBehaviour iBehaviour)
	{
		// The narrator's workshop tutorial waits for GameObject.Find("WorkshopPrefab(Clone)").
		HUD hud = iBehaviour as HUD;
		if (hud != null && hud.prefabWorkshopPanel != null)
		{
			hud.prefabWorkshopPanel.name = "WorkshopPrefab";
		}
		// The list parents a list item under its Mover (the tutorial reads the row's
		// transform.parent.parent's UIScrollList).
		WorkshopItemScript row = iBehaviour as WorkshopItemScript;
		if (row != null && row.GetComponent<UIListItemContainer>() == null)
		{
			row.gameObject.AddComponent<UIListItemContainer>();
		}
		// StageDropItemWeaponPartScript.CollectItem opens the part only for this reward type.
		StageDropItemWeaponPartScript dropItem = iBehaviour as StageDropItemWeaponPartScript;
		if (dropItem != null && dropItem.iRewardType == RewardType.None)
		{
			dropItem.iRewardType = RewardType.WeaponPart;
		}
	}
}

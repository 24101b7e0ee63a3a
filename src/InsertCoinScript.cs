using UnityEngine;

/// <summary>
/// A coin slot on a stage machine. The coin is dragged from the HUD coin icon and let go on the
/// machine (PlayScene.InsertCoin); subclasses check what they need and call the base action, which
/// charges coinChargedAmount.
/// </summary>
public class InsertCoinScript : MonoBehaviour
{
	public float coinChargedAmount = 1f;

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	public virtual void InsertCoinAction()
	{
		GameModel.instance.SpendCoins(coinChargedAmount);
		GHTool.PlaySound(Sound.soundPurchase);
	}
}

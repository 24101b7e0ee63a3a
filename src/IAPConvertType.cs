/// <summary>
/// The kinds of IAP conversion the game can record.
/// </summary>
public enum IAPConvertType
{
	Bank,
	Boss,
	ChestGamePlay,
	ChestGameContinue,
	Revive,
	StageCoinBuy,
	StageDiamonBuy,
	WeaopnBuy,
	WeaopnUpgrade,
	WeaponAssemble,
	WeaponPartBuy,
	itunesFail,
}

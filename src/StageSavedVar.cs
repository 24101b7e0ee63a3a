/// <summary>
/// Five keys for values saved per stage, numbered zero to four.
/// </summary>
public enum StageSavedVar
{
	PlaygroundTestPylonFlicked,
	PlaygroundSeasawPartCollect,
	HallwayWeaponPart,
	HallwayLastGoodBundleVersion,
	ArcadeLastGoodBundleVersion,
}

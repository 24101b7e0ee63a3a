/// <summary>
/// The members after Fart are named after each StageID, for the stage-based text groups.
/// </summary>
public enum BossTextID
{
	None,
	WakeUp,
	Revived,
	DeadComment,
	NotDead,
	MadComment,
	StartUpComment,
	OhNo,
	ReviveMeFirst,
	BuyHeart,
	NeedMoreCash,
	Fart,
	HighSchool,
	Playground,
	Hallway,
	Garage,
	HauntedHouse,
	Arcade,
	Spaceship,
	CampSite,
}

/// <summary>
/// Eight stages numbered from zero, with None last at eight.
/// </summary>
public enum StageID
{
	HighSchool,
	Playground,
	Hallway,
	Garage,
	HauntedHouse,
	Arcade,
	Spaceship,
	CampSite,
	None,
}

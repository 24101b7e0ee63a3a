/// <summary>
/// None stays last: SpaceshipHatchScript cycles through every value before it.
/// </summary>
public enum BossID
{
	BossJoeTeacher,
	BossElla,
	BossMoHoodie,
	BossMoArcade,
	BossEdit,
	BossCustom,
	None,
}

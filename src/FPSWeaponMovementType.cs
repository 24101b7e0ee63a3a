/// <summary>
/// Names three ways a weapon moves: rotating, or sliding plain or inverted.
/// </summary>
public enum FPSWeaponMovementType
{
	rotateFromCenter,
	slideAcrossScreen,
	slideAcrossScreenInverted,
}

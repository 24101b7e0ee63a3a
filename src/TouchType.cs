/// <summary>
/// Four touch phases, from OnBegan at zero to OnEnded at three.
/// </summary>
public enum TouchType
{
	OnBegan,
	OnMoved,
	OnStationary,
	OnEnded,
}

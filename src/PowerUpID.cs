/// <summary>
/// Power-up IDs; the enum declares no values.
/// </summary>
public enum PowerUpID
{
}

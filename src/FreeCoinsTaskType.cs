/// <summary>
/// Declares an enum type that has no members at all.
/// </summary>
public enum FreeCoinsTaskType
{
}

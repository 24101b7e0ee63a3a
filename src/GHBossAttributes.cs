/// <summary>
/// Attributes of particular bosses.
/// </summary>
public class GHBossAttributes {
	
	/// <summary>
	/// The dragon's body parts as BodyPartType values, which callers compare with
	/// BodyPart.bodyPartType. Its mouth is on its head.
	/// </summary>
	public static class DragonBodyPartType {
		public const BodyPartType Mouth = BodyPartType.Head;
	}
}

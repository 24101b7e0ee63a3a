/// <summary>
/// Index BossScript.allBodyParts and decapitatedBody, in this order; the count sizes allBodyParts, whose
/// six slots BossScript fills.
/// </summary>
public enum BodyPartType
{
	Head,
	Body,
	LeftHand,
	RightHand,
	LeftFoot,
	RightFoot,
}

/// <summary>
/// Each name is a clip under Resources "Audio/"; every value must stay below 100 (GHTool.allClips).
/// </summary>
public enum Sound
{
	soundButtonClick,
	soundFail,
	soundPurchase,
	soundGetItem,
	soundBlop,
	soundBoneBreak1,
	soundBoneBreak2,
	soundDramaticKill,
	soundImpact16,
	soundPunch1,
	soundPunch2,
	soundRevive1,
}

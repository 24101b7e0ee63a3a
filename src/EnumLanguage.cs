using UnityEngine;

/// <summary>
/// Names the language that a flag button chooses.
/// </summary>
public class EnumLanguage : MonoBehaviour {
	
	public Language language;
}

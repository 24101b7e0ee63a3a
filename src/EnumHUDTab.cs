using UnityEngine;

/// <summary>
/// Names the HUD tab that a tab button opens.
/// </summary>
public class EnumHUDTab : MonoBehaviour {
	
	public HUDTab hudTab;
}

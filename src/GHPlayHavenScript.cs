using UnityEngine;

// Send messages: gameObject.SendMessage("RequestPlayHavenContent");
// Received messages: OnPlayHavenContentDismissed

public class GHPlayHavenScript : MonoBehaviour {
		
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Receives the dismissal message by name through Unity's messaging, so the method name must
	/// not change.
	/// </summary>
	void OnPlayHavenContentDismissed()
	{
		print("GH: PH dismissed in GHPlayHvenScript");
		print(this.gameObject.name + " PH dismissed");
	}
	
	public void ShowPlacement()
	{
		// Some other component on this same object must implement this message. SendMessage
		// reports an error if no receiver exists.
		this.gameObject.SendMessage("RequestPlayHavenContent");
	}
}

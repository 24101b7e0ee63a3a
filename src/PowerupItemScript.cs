/*
 * Fills one power-up row: InitScript looks up the power-up's info, shows the ID as title and
 * description and its start time of day as the timer, and OnClick only logs the stored ID.
 */
using UnityEngine;

public class PowerupItemScript : MonoBehaviour {

	PowerUpID powerUpID;
	public UIButton icon;
	public SpriteText title;
	public SpriteText description;
	public SpriteText timer;

	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public void InitScript(PowerUpID iPowerUpID) {
		PowerUpInfo powerUpInfo = GameModel.instance.GetPowerUpInfo(iPowerUpID);
		
		powerUpID = iPowerUpID; 
		
		title.Text = iPowerUpID.ToString();
		description.Text = "Description: " + iPowerUpID.ToString();
		timer.Text = powerUpInfo.startTime.TimeOfDay.ToString();
		
	}
	
	public void OnClick() {
		print ("OnClick power up: " + powerUpID.ToString());
	}
	
}

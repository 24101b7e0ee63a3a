using UnityEngine;

/// this script controls the test buttons for the sake of testing in-game functions by just touching buttons
public class TestButtonsScript : MonoBehaviour
{
#region inspector variables
	public UIButton testButton1;
	public UIButton testButton2;
	public UIButton testButton3;
	public UIButton testButton4;
	public UIButton testButton5;
	public UIButton testButton6;
	public UIButton testButton7;
	public UIButton testButton8; 			// button to show "save and print" result.
	public SpriteText displayText;			// A text field that when "test" calls "save and print" - this is where the strings will be displayed
	public GameObject textScrollList;		// A scroll list for the text field when "test" calls "save and print"
	public GameObject textScrollListBackground;	// The backgournd for the scroll list "textScrollList".
#endregion	

#region event listeners
	// Use this for initialization
	void Start ()
	{
		SetButtonText(testButton1, "Add coins"); 		// here you set the label for your button
		testButton1.AddInputDelegate(Button1Action); 	// here you call the actual action

		SetButtonText(testButton2, "Add Diamonds (500)");		// here you set the label for your button
		testButton2.AddInputDelegate(Button2Action);			// here you call the actual action

		SetButtonText(testButton3, "Clear coins and diamonds");	// here you set the label for your button
		testButton3.AddInputDelegate(Button3Action);			// here you call the actual action

		SetButtonText(testButton4, "Kill Boss");	// here you set the label for your button
		testButton4.AddInputDelegate(Button4Action);			// here you call the actual action

		SetButtonText(testButton5, "get flurry video");	// here you set the label for your button
		testButton5.AddInputDelegate(Button5Action);			// here you call the actual action

		SetButtonText(testButton6, "Legendary Parts");	// here you set the label for your button
		testButton6.AddInputDelegate(Button6Action);			// here you call the actual action

		SetButtonText(testButton7, "show screen ratio");	// here you set the label for your button
		testButton7.AddInputDelegate(Button7Action);			// here you call the actual action

		SetButtonText(testButton8, "show save"); 	// here you set the label for your button
		testButton8.AddInputDelegate(Button8Action);			// here you call the actual action

		ShowTextBoard(false);	// hide the little test board
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
#endregion

#region Sets Button Label
	void SetButtonText(UIButton iButton, string iLabel)
	{
		iButton.gameObject.GetComponentInChildren<SpriteText>().Text = iLabel;
	}
	
	void ShowTextBoard(bool iShow)
	{
		if(iShow)
		{
			textScrollList.transform.localPosition 			= new Vector3(0.5767423f,-0.7694418f,-5);
			textScrollListBackground.transform.localPosition 	= new Vector3(0.5767423f,-0.7694418f,-5);
		}
    	else
		{
			textScrollList.transform.localPosition 		= new Vector3(999999,9999999,9999999);
			textScrollListBackground.transform.localPosition 	= new Vector3(999999,9999999,9999999);
		}
	}


	public void SetDisplayText(string iText)
	{
		displayText.Text = iText;
	}
	
	public void AppendDisplayText(string iText)
	{
		displayText.Text = displayText.Text + iText;
	}
#endregion

#region Button actions
	// add coins - when clicked
	void Button1Action(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			GameModel.instance.AddCoins(5000, IncomeType.None);
		}
    }

	// add diamonds - when clicked
	void Button2Action(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			GameModel.instance.AddDiamonds(500, IncomeType.None);
		}
    }

	// clear coins and diamonds - when clicked
	void Button3Action(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			GameModel.instance.SpendCoins(GameModel.instance.playerInfo.coins);
			GameModel.instance.SpendDiamonds(GameModel.instance.playerInfo.diamonds);
		}
    }

	void Button4Action(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			PlayScene.instance.GetCurrentBoss().KillBoss(false);
		}
    }

	void Button5Action(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
#if FLURRY_VIDEO_ADS_ENABLED
			GameModel.instance.adsHandler.ShowFlurryVideoAds();
#endif
		}
    }
	void Button6Action(ref POINTER_INFO ptr)
	{	
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)	// get all legendary parts
        {
			GameModel.instance.BuyWeaponPart(WeaponPartID.TheFinger);
			GameModel.instance.BuyWeaponPart(WeaponPartID.Bombshell);
			GameModel.instance.BuyWeaponPart(WeaponPartID.Buzzsaw);
			GameModel.instance.BuyWeaponPart(WeaponPartID.ChaosAlloy);
			GameModel.instance.BuyWeaponPart(WeaponPartID.Truck);
			GameModel.instance.BuyWeaponPart(WeaponPartID.JoeBadge);
			GameModel.instance.BuyWeaponPart(WeaponPartID.BlunderbussHammer);
			
			GameModel.instance.AddDiamonds(10000, IncomeType.None);
		}
    }

	// show camera aspect ratio
	void Button7Action(ref POINTER_INFO ptr)
	{		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			// get aspect ratio
			GHTool.CreateAlertPanel("aspect ratio", PlayScene.instance.mainCamera.aspect + "," + PlayScene.instance.mainCamera.rect.width);
		}
}

	// show saved variables
	void Button8Action(ref POINTER_INFO ptr)
	{		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			// show the test board
			ShowTextBoard(true);
			SetDisplayText(GameModel.instance.SaveAndPrintStats());
		}
}
#endregion
}

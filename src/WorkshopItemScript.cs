/*
 * Drives one row of the workshop weapon list. The row shows a weapon's icon, name, price and three
 * part slots, and switches its assemble area between locked, assembling, collect and finished
 * states from the weapon's level in GameModel. Awake must fill the part slot array before
 * InitScript binds the row to a weapon, registers tap handlers, fills the slots and draws the
 * first state. While the weapon is assembling, a once-per-second coroutine calls UpdateTimer,
 * which redraws the countdown and progress bar and redraws the state once the weapon is ready to
 * collect. Taps on the assemble button or the bar go to delegates supplied by the owner.
 */
using UnityEngine;
using System.Collections;

public class WorkshopItemScript : MonoBehaviour
{
	/// <summary>
	/// InitScript registers both WorkshopItemClicked and BarClicked on this area; only BarClicked
	/// acts on a tap.
	/// </summary>
	public UIButton clickArea;
	public tk2dSprite weaponIcon;					// 무기 아이콘
	public SpriteText weaponName;					// 무기 이름
	public UIButton assembleButton;					// 무기생성 버튼 (엑스트라)
	public SpriteText timer;						// 무기 생성 시간
	public tk2dSprite speedUpButtonSlider;			// 속도업 버튼 색깔잇는 게이지
	public SpriteText assembleLabel;					// 무기조립 라벨 텍스트
	public tk2dBaseSprite assembleBackgroundSprite;	// 무기생성 버튼 배경 스프라이트
	public SpriteText gotItLabel;						// 무기생성 완료 라벨
	public tk2dSprite coinIcon;						// 무기값 아이콘
	public SpriteText coinText;						// 무기값 숫자

	public WorkshopWeaponPartItemScript weaponPart0;		// 파츠 1번칸
	public WorkshopWeaponPartItemScript weaponPart1;		// 파츠 2번칸
	public WorkshopWeaponPartItemScript weaponPart2;		// 파츠 3번칸
	/// <summary>
	/// Filled in Awake from the three slot fields in order, so index i matches the part index i
	/// passed to GetWeaponPartID; an unassigned slot stays null.
	/// </summary>
	private WorkshopWeaponPartItemScript[] allWeaponParts;

	/// <summary>
	/// Set at the end of InitScript; while it is true, a later InitScript leaves the weapon icon
	/// sprite as it is.
	/// </summary>
	public bool isLoaded;
	public AssembleButtonScript assembleButtonScript;
	/// <summary>
	/// UpdateAssembleButton starts the timer only when this is false; RunAssemblingTimer and
	/// RunSpeedUpAnimation stop looping once it is cleared.
	/// </summary>
	private bool isAssembling;

    // weapon info
    public WeaponInfo weaponInfo;
    /// <summary>
    /// Position in the owner's scroll list, as passed to InitScript.
    /// </summary>
    public int indexInScrollList { get; private set; }
    public WeaponID weaponID { get; private set; }

    private WeaponPartInfo weaponPart0Info;
    private WeaponPartInfo weaponPart1Info;
    private WeaponPartInfo weaponPart2Info;

    /// <summary>
    /// While true, UpdateSpeedUpButton shows the assembling label and checks again every two
    /// seconds instead of starting the speed-up bounce.
    /// </summary>
    public bool needToShowAssembling;					// 방금 조립 완료된 무기인지

	/// <summary>
	/// Captured in InitScript; each shake snaps the icon back here first, so repeated or
	/// interrupted shakes do not drift it.
	/// </summary>
	private Vector3 originalWeaponIconPOS;
	/// <summary>
	/// Once FlyCoinAway sets this, UpdateAssembleButton stops recolouring the coin icon and price,
	/// so their fade is not overridden.
	/// </summary>
	private bool isFlyingCoinAway;

	/// <summary>
	/// Sizes allWeaponParts and must match the three slot fields copied in Awake.
	/// </summary>
	private int WEAPON_PART_COUNT = 3;
	private float zDepth = -0.3f;
	public float showAssemblingDur = 2f;

    /////////////////////////////////////////////////////
    // delegate
    /////////////////////////////////////////////////////
    public delegate void AssembleButtonDelegate(WorkshopItemScript iWorkshopItemScript);
    public delegate void WeaponBarClickedDelegate(WorkshopItemScript iWorkshopItemScript);
    /// <summary>
    /// Combined with += in InitScript and called by AssembleButtonHandler on a tap, with this row
    /// as the argument.
    /// </summary>
    public AssembleButtonDelegate assembleButtonDelegate;
    public WeaponBarClickedDelegate weaponBarClickedDelegate;

    /////////////////////////////////////////////////////
    // init monobehaviours
    /////////////////////////////////////////////////////
    private void Awake()
    {
		// Built in Awake so the array exists before InitScript loops over it.
		allWeaponParts = new WorkshopWeaponPartItemScript[WEAPON_PART_COUNT];
		allWeaponParts[0] = weaponPart0;
		allWeaponParts[1] = weaponPart1;
		allWeaponParts[2] = weaponPart2;
    }
    
    private void Start()
    {
        SetFonts();
    }
	
	public void InitScript(WeaponID iWeaponID, AssembleButtonDelegate iAssembleButtonDelegate, WorkshopWeaponPartItemScript.WorkshopWeaponPartDelegate iWeaponPartButtonDelegate, WeaponBarClickedDelegate iWeaponBarClickedDelegate, int iIndex)
	{
		this.clickArea.AddInputDelegate(this.WorkshopItemClicked);

		if(iWeaponID == WeaponID.None)
		{
			Debug.LogError("SetupWorkshopitem -> WeaponID: "+ iWeaponID +" cannot be NONE!");
			return;
		}

        this.indexInScrollList = iIndex;
        this.weaponInfo = GameModel.instance.GetWeaponInfo(iWeaponID);
        this.weaponID = iWeaponID;

		if(!this.isLoaded)
		{
			// The sprite name comes from the enum name, so a weapon ID named X loads
			// "iconWeaponX".
			GHTool.ChangeSprite(weaponIcon, "iconWeapon" + iWeaponID);
		}

		// Taken after the sprite change; ShakeWeaponIconEnum restores the icon to this position.
		originalWeaponIconPOS = weaponIcon.transform.localPosition;

        this.weaponName.Text = weaponInfo.GetWeaponName();
        this.timer.Text = string.Empty;
        // The int cast drops any fraction of the price, so 12.9 would show as 12.
        this.coinText.Text = ((int)this.weaponInfo.costCoin).ToString();

		// += keeps any handler added earlier instead of replacing it.
		assembleButtonDelegate += iAssembleButtonDelegate;
		weaponBarClickedDelegate += iWeaponBarClickedDelegate;
		
		for(int i = 0; i < allWeaponParts.Length; i++)
		{
			// Part i of the weapon is looked up by index; a null info or an unassigned slot leaves
			// that slot uninitialised.
			WeaponPartInfo partInfo = GameModel.instance.GetWeaponPartInfo(GameModel.instance.GetWeaponPartID(iWeaponID, i));

			if(partInfo != null)
			{
				if(allWeaponParts[i] != null)
				{
					allWeaponParts[i].InitScript(partInfo.weaponPartID, iWeaponPartButtonDelegate);
				}
			}
		}
        
		// Also starts the one-second timer if the weapon is already assembling.
		UpdateAssembleButton();
		this.assembleButton.AddInputDelegate(this.AssembleButtonHandler);
		this.clickArea.AddInputDelegate(this.BarClicked);
		
		this.gotItLabel.Text = Localization.GetLocalizedString(84);	// "Start Building!"

		// UpdateTimer treats -1 as no fast time and then measures progress against the full
		// assemble time.
		fastAssembleTime = GameModel.instance.getFastAssembleTime(weaponID);
		isLoaded = true;
	}
	
    
	
	/////////////////////////////////////////////////////
    // handlers
    /////////////////////////////////////////////////////
    private void WeaponPartClicked(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			print("weapon part clicked:");
        }
    }

	private void WorkshopItemClicked(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
		}
	}

    /////////////////////////////////////////////////////
    // Update
    /////////////////////////////////////////////////////

    float fastAssembleTime = -1;
    /// <summary>
    /// Picks the visible widgets from weaponInfo.weaponLevel: Assembling shows the speed-up bar,
    /// None or Maxed shows the finished label, ToBeCollected shows a full bar with the collect
    /// text, and Locked shows assemble or collect-more text from the part counts. Any other level
    /// changes no widget but still clears isAssembling.
    /// </summary>
    public void UpdateAssembleButton()
    {
		WeaponLevel currentLevel = weaponInfo.weaponLevel;
        bool needToStartTimer = false;

        if (currentLevel == WeaponLevel.Assembling)
        {
			// show speedup button
            gotItLabel.Color = GHConst.COLOR_HIDDEN;
            assembleLabel.Color = GHConst.COLOR_REGULAR;
            speedUpButtonSlider.color = GHConst.COLOR_REGULAR;
            assembleBackgroundSprite.color = GHConst.COLOR_REGULAR;
			GHTool.ChangeSprite(assembleBackgroundSprite, "workshopAssemblingBarBackground");	// default background
			this.assembleButton.enabled = true;

            needToStartTimer = true;

			// After the coin has flown away this is skipped, so its fade is not reset by a redraw.
			if (!isFlyingCoinAway)
			{
				coinIcon.color = GHConst.COLOR_HIDDEN;
				coinText.Color = GHConst.COLOR_HIDDEN;
			}

			// Fetched again on each assembling redraw so the progress bar uses the current fast
			// time.
			fastAssembleTime = GameModel.instance.getFastAssembleTime(weaponID);
        }
        else if (currentLevel == WeaponLevel.None || currentLevel == WeaponLevel.Maxed)
        {
			// show "got it" label
            gotItLabel.Color = GHConst.COLOR_REGULAR;
            assembleLabel.Color = GHConst.COLOR_HIDDEN;
            speedUpButtonSlider.color = GHConst.COLOR_HIDDEN;
            this.timer.Text = string.Empty;
            assembleBackgroundSprite.color = GHConst.COLOR_HIDDEN;
            // The finished state is the only one that disables the assemble button.
            this.assembleButton.enabled = false;

			if (!isFlyingCoinAway)
			{
				coinIcon.color = GHConst.COLOR_HIDDEN;
				coinText.Color = GHConst.COLOR_HIDDEN;
			}
        }
        else if (currentLevel == WeaponLevel.ToBeCollected)
        {
			// show "touch to collect" label
            gotItLabel.Color = GHConst.COLOR_HIDDEN;
            assembleLabel.Color = GHConst.COLOR_REGULAR;
            speedUpButtonSlider.color = GHConst.COLOR_REGULAR;
            // A percent of 1 gives the full bar width of 3.63.
            this.SetSpeedUpSlider(1);
			GHTool.ChangeSprite(assembleBackgroundSprite, "workshopAssemblingBarBackground");	// default background
            assembleBackgroundSprite.color = GHConst.COLOR_REGULAR;
            this.assembleButton.enabled = true;

            needToStartTimer = false;
            this.timer.Text = string.Empty;
			this.assembleLabel.Text = Localization.GetLocalizedString(85);	// "Touch to Collect"

			if (!isFlyingCoinAway)
			{
				coinIcon.color = GHConst.COLOR_HIDDEN;
				coinText.Color = GHConst.COLOR_HIDDEN;
			}

        }
		else if (currentLevel == WeaponLevel.Locked)
		{
			// calculate if all parts are enough
			bool hasAllParts = true;
			// A part whose info exists and whose count is below 1 blocks assembling; a part with
			// no info does not. For example, counts 2, 0, 1 make hasAllParts false.
			for(int i = 0; i < allWeaponParts.Length; i++)
			{
				WeaponPartInfo partInfo = GameModel.instance.GetWeaponPartInfo(GameModel.instance.GetWeaponPartID(weaponID, i));
				
				if(partInfo != null)
				{
					if(partInfo.count < 1)
					{
						hasAllParts = false;
					}
				}
			}




			// show ASSEMBLE! or Collect More Parts
			Color color;
			// Both branches use the regular colour; only the label text and background sprite
			// differ.
			if(hasAllParts)
			{
				assembleLabel.Text = Localization.GetLocalizedString(86);	// "ASSEMBLE!"
				color = GHConst.COLOR_REGULAR;
				GHTool.ChangeSprite(assembleBackgroundSprite, "workshopAssemblingBarBackground");
			}
			else
			{
				assembleLabel.Text = Localization.GetLocalizedString(87);
				color = GHConst.COLOR_REGULAR;
				GHTool.ChangeSprite(assembleBackgroundSprite, "workshopAssembleButton");
			}
			
            gotItLabel.Color = GHConst.COLOR_HIDDEN;
            speedUpButtonSlider.color = GHConst.COLOR_HIDDEN;
            assembleLabel.Color = color;
            assembleBackgroundSprite.color = color;
            this.assembleButton.enabled = true;

			if (!isFlyingCoinAway)
			{
				coinIcon.color = color;
				coinText.Color = color;
			}
		}

        // The timer starts only when assembling is first seen: while isAssembling is true, further
        // calls start no extra coroutine. Any other level clears the flag, which ends both loops
        // after their current wait.
        if (needToStartTimer)
        {
            if (!this.isAssembling)
            {
				isAssembling = true;
                // Called after isAssembling is set, because RunSpeedUpAnimation loops only while
                // that flag holds.
                this.UpdateSpeedUpButton();
				this.StartCoroutine(this.RunAssemblingTimer());
            }
        }
        else
        {
            this.isAssembling = false;
        }
        
    }

	/// <summary>
	/// Lifts the coin icon and price 0.1 units over one second while fading them; the icon reaches
	/// zero alpha after 0.55 s, the text after the full second. The flag is set first so redraws
	/// leave them alone.
	/// </summary>
	public void FlyCoinAway()
	{
		isFlyingCoinAway = true;
		Vector3 offset = new Vector3(0, 0.1f, 0);
		float anmDur = 1.0f;
		
		// move up
		GHTool.MoveBy(coinIcon.gameObject, offset, anmDur);
		GHTool.MoveBy(coinText.gameObject, offset, anmDur);
		GHTool.FadeTo(coinIcon.gameObject, 0.0f, anmDur * 0.55f);
		GHTool.FadeText(coinText, 0.0f, anmDur);
	}

	/// <summary>
	/// Refreshes each part slot's count and icon colour from GameModel.
	/// </summary>
	public void UpdateCount()
	{
		weaponPart0.UpdateIconCount();
		weaponPart1.UpdateIconCount();
		weaponPart2.UpdateIconCount();
	}
	 
    /// <summary>
    /// Called once a second by RunAssemblingTimer. assembleTime is multiplied by 60 and raised to
    /// at least 3 seconds, and the time left is that total minus the time elapsed since
    /// assembleStartTime.
    /// </summary>
    public void UpdateTimer()
    {
		float maxAssemebleTimeScale = 3.73f;

        if (weaponInfo.weaponLevel == WeaponLevel.Assembling)
        {
            float totalSecs = weaponInfo.assembleTime * 60;
            if (totalSecs < 3)
            {
                totalSecs = 3;
            }
            System.TimeSpan timeLeft = System.TimeSpan.FromSeconds(totalSecs) - (GameModel.instance.GetCurrentDateTime() - weaponInfo.assembleStartTime);
            this.timer.Text = GHTool.GetTimeSpanInString(timeLeft);
            // One second is added to the elapsed share: a 600 s total with 300 s left gives (600 -
            // 299) / 600, about 0.50.
            float percent = (totalSecs - (float)(timeLeft.TotalSeconds - 1)) / (float)totalSecs;
			
			if(fastAssembleTime != -1)
			{
				// With a fast time of 120 and 60 s left, percent is (120 - 59) / 120, about 0.51;
				// with more time left than the fast time it goes negative and the slider clamps it
				// to the minimum.
				percent = (fastAssembleTime - ((float)(timeLeft.TotalSeconds - 1))) / (float)fastAssembleTime;

			}

			// update speedup bar
			this.SetSpeedUpSlider(percent);

        }
        else if (weaponInfo.weaponLevel == WeaponLevel.ToBeCollected)
        {
            // Clearing the flag ends RunAssemblingTimer; UpdateAssembleButton then draws the
            // collect state.
            this.isAssembling = false;
            this.UpdateAssembleButton();
        }
        else
        {
            this.isAssembling = false;
            this.speedUpButtonSlider.color = GHConst.COLOR_HIDDEN;
        }
    }

	/// <summary>
	/// Maps a 0..1 progress value to an X scale between 0.05 and 3.63: 0.5 gives 1.815, and
	/// anything below about 0.0138 gives the 0.05 minimum.
	/// </summary>
	private void SetSpeedUpSlider(float iPercent)
	{
		float maxAssemebleTimeScale = 3.63f;
		
		float scaleX = maxAssemebleTimeScale * iPercent;
		float minBar = 0.05f;
		if(scaleX < minBar)
		{
			scaleX = minBar;
		}
		
		if(scaleX > maxAssemebleTimeScale)
		{
			scaleX = maxAssemebleTimeScale;
		}
		this.speedUpButtonSlider.scale = new Vector3(scaleX, 1, 1);
	}

	/// <summary>
	/// Checks only that the sender carries a part item script and logs an error when it does not.
	/// </summary>
	public void OpenPopBarUpDelegate(GameObject iSender)
	{
		WorkshopWeaponPartItemScript weaponPartItemScript = iSender.GetComponent<WorkshopWeaponPartItemScript>();
		if(weaponPartItemScript == null)
		{
			Debug.LogError("<WorkshopWeaponPartItemScript> is missing in the WorkShopItem (parent) -> WeaponPart (child)");
			return;
		}
	}

    /// <summary>
    /// Waits one second before each update, so the first countdown text appears a second after
    /// assembling starts; the loop ends on the first check after isAssembling is cleared.
    /// </summary>
    private IEnumerator RunAssemblingTimer()
    {
        while (this.isAssembling)
        {
            yield return new WaitForSeconds(1);
            this.UpdateTimer();
        }
    }


	/// <summary>
	/// Keeps the assembling label up for iDur seconds, then checks again; while
	/// needToShowAssembling stays true this repeats every two seconds.
	/// </summary>
	private IEnumerator RunUpdateSpeedUpButtonAgain(float iDur)
	{
		yield return new WaitForSeconds(iDur);
		UpdateSpeedUpButton();
	}

    private void UpdateSpeedUpButton()
    {
        WeaponLevel currentLevel = weaponInfo.weaponLevel;

        // startSpeedupButton Animation
        if (currentLevel == WeaponLevel.Assembling)
        {
            double diff = (GameModel.instance.GetCurrentDateTime() - this.weaponInfo.assembleStartTime).TotalSeconds;
				// A freshly assembled weapon shows the assembling label first; otherwise the label
				// bounces every three seconds with the speed-up text.
				if(needToShowAssembling)
					{
					// show assembling label
					assembleLabel.Text = Localization.GetLocalizedString(88) + "...";	// "Assembling
					StartCoroutine(RunUpdateSpeedUpButtonAgain(2f));
				}
				else
				{
					StartCoroutine(this.RunSpeedUpAnimation());

					// show speed up label
					assembleLabel.Text = Localization.GetLocalizedString(78);	// "Speed Up!"
				}
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Starts one bounce, then waits three seconds; a bounce takes 0.5 s, so bounces from one loop
    /// never overlap.
    /// </summary>
    private IEnumerator RunSpeedUpAnimation()
    {
        while (this.isAssembling)
        {
            StartCoroutine(this.PlaySpeedUpAnimation());
            yield return new WaitForSeconds(3);
        }

    }

    /// <summary>
    /// Moves the label up 0.07 and back, then up 0.03 and back; each pair cancels, so the label
    /// ends where it started unless another tween moves it.
    /// </summary>
    private IEnumerator PlaySpeedUpAnimation()
    {
        float JUMP_UP_DUR = 0.15f;
        float JUMP_UP_DIST = 0.07f;
        float JUMP_UP_DUR_2 = 0.1f;
        float JUMP_UP_DIST_2 = 0.03f;

        GHTool.MoveBy(assembleLabel.gameObject, new Vector3(0, JUMP_UP_DIST, 0), JUMP_UP_DUR, 0, EZAnimation.EASING_TYPE.CubicOut);
        yield return new WaitForSeconds(JUMP_UP_DUR);
        GHTool.MoveBy(assembleLabel.gameObject, new Vector3(0, -JUMP_UP_DIST, 0), JUMP_UP_DUR, 0, EZAnimation.EASING_TYPE.CubicIn);
        yield return new WaitForSeconds(JUMP_UP_DUR);


        GHTool.MoveBy(assembleLabel.gameObject, new Vector3(0, JUMP_UP_DIST_2, 0), JUMP_UP_DUR_2, 0, EZAnimation.EASING_TYPE.CubicIn);
        yield return new WaitForSeconds(JUMP_UP_DUR_2);
        GHTool.MoveBy(assembleLabel.gameObject, new Vector3(0, -JUMP_UP_DIST_2, 0), JUMP_UP_DUR_2, 0, EZAnimation.EASING_TYPE.CubicIn);
    }

    /// <summary>
    /// The string overloads are used because StopCoroutine by name only stops coroutines started by
    /// name, cancelling a previous shake before the restart.
    /// </summary>
    public void ShakeWeaponIcon()
    {
        StopCoroutine("ShakeWeaponIconEnum");

        StartCoroutine("ShakeWeaponIconEnum");
    }
    private IEnumerator ShakeWeaponIconEnum()
    {
		float JUMP_UP_DUR = 0.15f;
		float JUMP_UP_DIST = 0.07f;
		float JUMP_UP_DUR_2 = 0.1f;
		float JUMP_UP_DIST_2 = 0.03f;

		// Stopping the tween and restoring the saved position first keeps an interrupted shake
		// from leaving the icon offset.
		GHTool.StopAnimation(weaponIcon.gameObject);
		weaponIcon.transform.localPosition = originalWeaponIconPOS;

		yield return new WaitForSeconds(0.5f);

		// Four bounces with 2.4 s of waits each, after a half-second delay: about 10.1 s in all.
		for(int i = 0; i < 4; i++)
		{
			GHTool.MoveBy(weaponIcon.gameObject, new Vector3(0, JUMP_UP_DIST, 0), JUMP_UP_DUR, 0, EZAnimation.EASING_TYPE.CubicOut);
			yield return new WaitForSeconds(JUMP_UP_DUR);
			GHTool.MoveBy(weaponIcon.gameObject, new Vector3(0, -JUMP_UP_DIST, 0), JUMP_UP_DUR, 0, EZAnimation.EASING_TYPE.CubicIn);
			yield return new WaitForSeconds(JUMP_UP_DUR);
			
			
			GHTool.MoveBy(weaponIcon.gameObject, new Vector3(0, JUMP_UP_DIST_2, 0), JUMP_UP_DUR_2, 0, EZAnimation.EASING_TYPE.CubicIn);
			yield return new WaitForSeconds(JUMP_UP_DUR_2);
			GHTool.MoveBy(weaponIcon.gameObject, new Vector3(0, -JUMP_UP_DIST_2, 0), JUMP_UP_DUR_2, 0, EZAnimation.EASING_TYPE.CubicIn);
			yield return new WaitForSeconds(2);
		}
    }
	
	/// <summary>
	/// Returns the background sprite's transform, not the button's own.
	/// </summary>
	public Transform GetAssembleButtonTransform()
	{
		return assembleBackgroundSprite.transform;
	}

    private void SetFonts()
    {
        var f = GameModel.instance.fontModel;

        f.SetWorkshopItemWeaponNameFont(this.weaponName);
        f.SetWorkshopItemAssembleLabelFont(this.assembleLabel);
        f.SetWorkshopItemGotItLabelFont(this.gotItLabel);
    }

    /////////////////////////////////////////////////////
    // button handlers
    /////////////////////////////////////////////////////
    private void AssembleButtonHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			// Only taps are forwarded; with no subscriber the tap is ignored.
			if(assembleButtonDelegate != null)
			{
				assembleButtonDelegate(this);
			}
        }
    }

    private void WeaponPartButtonHandler(WeaponPartID weaponPartID)
    {
        print("weapon part button pressed (workshop items cript):" + weaponPartID);
    }

    /////////////////////////////////////////////////////
    // button handlers
    /////////////////////////////////////////////////////
	private void BarClicked(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(weaponBarClickedDelegate != null)
			{
				weaponBarClickedDelegate(this);
			}
		}
	}
}

/*
 * Runs a two-button weapon: a touch that ends inside the nice or naughty collider creates a burst
 * of weapons at the boss's head, each flagged naughty or nice. WeaponManagerAction applies the
 * click and auto-fire cooldowns and records the touch, and ShootArrows calls CreateWeapon
 * repeatedly. The button flags that these read are reset when the burst ends. It also keeps a
 * label showing the current boss's name and places itself according to the HUD type and the screen
 * aspect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NaughtyNiceWeaponManager : WeaponManager
{
    
    public NaughtyNiceButton TriggerNice;
    public NaughtyNiceButton TriggerNaughty;
    
    private int numOfArrows = 1;
    protected bool isDropping;
    private GameObject touchedGO;
    private Vector3 touchedPosition;
    private TouchType touchtype;
    private bool canFire;
    private bool setIsNaughty;
    public Vector3 initialPosition = new Vector3(1f, -0.869f, -5f);
	public Vector3 initialPositionIpad = new Vector3(1f, -1.1f, -5f);
    
    public Collider nice;
    public Collider naughty;
    private bool naughtyButtonSwitchOn = false;
    private bool niceButtonSwitchOn = false;

    public GameObject bossName;

    private BossID tmpBossID;
	protected override void Start()
	{
   
       
        // The boss ID is stored so that Update can spot a change of boss and refresh the name
        // label.
        tmpBossID = PlayScene.instance.GetBoss().bossID;
        base.Start();
        transform.position = GetInitialPosition();
        Debug.Log("initial" + transform.position);
        coolDownTimer = 0;
        initialAutoFireTimer = coolDownInitialAutoFire;

        bossName.GetComponent<SpriteText>().Text = GameModel.instance.GetBossInfo(PlayScene.instance.GetBoss().bossID).GetBossName();

	}

    protected override void Update()
    {
        if (tmpBossID != PlayScene.instance.GetBoss().bossID && bossName != null)
        {
            tmpBossID = PlayScene.instance.GetBoss().bossID;
            bossName.GetComponent<SpriteText>().Text = GameModel.instance.GetBossInfo(PlayScene.instance.GetBoss().bossID).GetBossName();
        }

       


        base.Update();
    }

	
 
    
    protected override void Awake()
    {
      
        base.Awake();
        TriggerNice.ButtonPressedEvent += TriggerPressedNice;
        TriggerNaughty.ButtonPressedEvent += TriggerPressedNaughty;
        TriggerNice.viewCamera = PlayScene.instance.mainCamera;
        TriggerNaughty.viewCamera = PlayScene.instance.mainCamera;
    }
    void TriggerPressedNice(NaughtyNiceButton iButton)
    {
        setIsNaughty = false;
    }
    void TriggerPressedNaughty(NaughtyNiceButton iButton)
    {
        setIsNaughty = true;
    }
    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
        naughtyButtonSwitchOn = false;
        niceButtonSwitchOn = false;
        
        // The bounds are tested with the touch's end point. If it lies inside both colliders, both
        // flags are set and CreateWeapon makes nothing.
        if (nice.bounds.Contains(iEndedPos))
        {
            niceButtonSwitchOn = true;
        }
        if (naughty.bounds.Contains(iEndedPos))
        {
            naughtyButtonSwitchOn = true;
        }
        if (!naughtyButtonSwitchOn && !niceButtonSwitchOn)
        {
            return;
        }
       
        touchedGO = iTouchedGO;
        touchedPosition = iEndedPos;
        touchtype = iTouchType;
        canFire = false;
        // A fresh tap fires once the cooldown has run out and restarts the auto-fire delay. A
        // moving touch fires only after both that delay and the cooldown have run out, and then
        // uses the auto-fire cooldown.
        if (iTouchType == TouchType.OnBegan && coolDownTimer <= 0)
        {
            canFire = true;
            initialAutoFireTimer = coolDownInitialAutoFire;
            coolDownTimer = coolDownClick[GetWeaponLevel()];

        }
        else if (iTouchType == TouchType.OnMoved && initialAutoFireTimer <= 0 && coolDownTimer <= 0)
        {
            canFire = true;


            coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
        }
        if (canFire )
        {
            // This is integer division: a maximum count of 25 gives 2, and because ShootArrows
            // loops up to and including that number it creates 3 weapons. Counts under 10 give
            // one.
            numOfArrows = maximumCount[GetWeaponLevel()] / 10;
            StartCoroutine(ShootArrows(false));
            
        }
    }
    public override void InitWeaponManager(WeaponID iWeaponID)
    {
        base.InitWeaponManager(iWeaponID);
        
    }
    public override void DeselectWeaponManager()
    {
       
        // Comparing with null here uses Unity's check for destroyed objects, so a manager that is
        // already destroyed is skipped.
        if (this != null)
        {
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
            }
        }

    }
    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        // Exactly one button flag must be set. The end position is passed as both the start and
        // end point, and the new weapon's isNaughty is set to match the button.
        if (naughtyButtonSwitchOn && !niceButtonSwitchOn)
        {
            isDropping = true;
            WeaponScript ws =null;
            ws = base.CreateWeapon(iTouchedGO, iEndedPos, iEndedPos, iLaunchForce, iTouchType);
            ws.GetComponent<NaughtyNiceWeaponScript>().isNaughty = true;
            return ws;
        }
        if (!naughtyButtonSwitchOn && niceButtonSwitchOn)
        {
            WeaponScript ws = null;
            ws = base.CreateWeapon(iTouchedGO, iEndedPos, iEndedPos, iLaunchForce, iTouchType);
            ws.GetComponent<NaughtyNiceWeaponScript>().isNaughty = false;
            return ws;
        }
        return null;
        
        
    }
    protected IEnumerator ShootArrows(bool center)
    {
        for (int i = 0; i <= numOfArrows; i++)
        {
            // Shots are skipped once the boss is dead or the flags have been cleared, and skipped
            // shots do not wait.
            if (!PlayScene.instance.GetCurrentBoss().IsBossDead())
            {
                if (niceButtonSwitchOn || naughtyButtonSwitchOn)
                {
                    Vector3 centerPosition = PlayScene.instance.GetBoss().head.transform.position;
                    CreateWeapon(touchedGO, centerPosition, centerPosition, 0, touchtype);
                    yield return new WaitForSeconds(Random.Range(0.05f, MIN_SWIPE_SPEED));
                }
            }
           


        }
       
        
        // Clearing the flags means the next burst needs a new touch on a button.
        naughtyButtonSwitchOn = false;
        niceButtonSwitchOn = false;
    }
    protected Vector3 GetInitialPosition()
	{



        if (GameModel.IsHudIPad())
        {
			Debug.Log("Ipad");
            return initialPositionIpad;
        }
        else
        {
        // The x offset is worked out from the aspect ratio; for example, aspect 1.5 gives (1.5 -
        // 0.675) / 0.985, about 0.84.
        float aspect = Camera.main.aspect;
        float errorDiff = 0.985f;
        float errorDiff2 = 0.675f;
        float xx = (aspect - errorDiff2) / errorDiff;
            return new Vector3(xx, -0.869f, -5f);
        }
       
          
	}
   protected override void OnDestroy()
    {
        
        base.OnDestroy();

        
    }
}

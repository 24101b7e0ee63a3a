/*
 * Base manager for a selected weapon. It turns touches into launched weapon instances, limits how
 * often and how many are spawned, and destroys itself after deselection once no instances remain.
 * WeaponManagerAction checks the touch phase against cooldown, initial auto-fire and swipe timers
 * that Update counts down. When firing is allowed, it scales launchForce by swipe speed and calls
 * CreateWeapon, which instantiates, counts and initialises an instance before LaunchWeapon pushes
 * it. Instances report destruction through destroyWeaponDelegate. Level changes arrive through the
 * weapon info delegate, and boss deaths caused by this weapon may sever limbs.
 */
using UnityEngine;
using System.Collections;
using System;

public class WeaponManager : MonoBehaviour
{

    public GameObject weaponPrefab;

    private WeaponLevel weaponLevel;
    public bool disablePlaySceneDragging = false;
    public enum Sever { none , contactedLimbOnly , allLimbs}
    public Sever severLimbsOnKill = Sever.none;

    /// <summary>
    /// One entry per level index (0 normal, 1 maxed). A negative value means no cap.
    /// </summary>
    public int[] maximumCount = { -1, -1 };
    public bool maxCountPreventsCreation;

    /// <summary>
    /// Cooldowns per level index, as returned by GetWeaponLevel.
    /// </summary>
    public float[] coolDownClick = new float[2];
    public float[] coolDownAutoFire = new float[2];
    public float coolDownInitialAutoFire = 0.5f;

    public float severChance = .1f;
    public float launchForce = 300f;
    protected float DEFAULT_WEAPON_MANAGER_DESTROY_TIME = 1;
    protected WeaponID weaponID = WeaponID.None;

    protected int currentWeaponCount = 0;

    public bool canAutoFire = false;
    public bool tapToAutoAim = false;
    public bool registerWeapon = true;

    protected float coolDownTimer = 0;
    protected float initialAutoFireTimer = 0;
    protected float swipeTimer = 0;

    protected bool isAutoFiring = false;

    /// <summary>
    /// 400 is a squared distance, so a release more than 20 units from the start counts as a swipe
    /// rather than a tap.
    /// </summary>
    protected const float MIN_DISTANCE_TO_AIM_SQUARED = 400f;
    protected const float MAX_SWIPE_TIME = 1f;
    protected const float MIN_SWIPE_SPEED = 0.1f;
    protected const float MAX_SWIPE_SPEED = 1f;
    protected const float SPEED_NORMALIZE_FACTOR = 30;



    protected Transform theTransform;




    protected virtual void Awake()
    {
        theTransform = transform;


        if (!canAutoFire)
        {
            // Without auto-fire, the initial delay is made far longer than any touch lasts, so the
            // auto-fire branch never opens.
            coolDownInitialAutoFire = 9999f;
        }
    }


    protected virtual void Start()
    {

        BossScript.bossDeathDelegate += bossDeathHandler;
    }

    protected virtual void Update()
    {
        float DELTA_TIME = Time.deltaTime;
        // Each timer stops just below zero. The strict `< 0` and `> 0` checks elsewhere rely on
        // that.
        if (coolDownTimer >= 0)
        {
            coolDownTimer -= DELTA_TIME;
        }
        if (initialAutoFireTimer >= 0)
        {
            initialAutoFireTimer -= DELTA_TIME;
        }
        if (swipeTimer >= 0)
        {
            swipeTimer -= DELTA_TIME;
        }
    }

    /// <summary>
    /// Maps the level to an array index: Maxed gives 1 and every other level gives 0.
    /// </summary>
    protected int GetWeaponLevel()
    {
        int weaponLevel = 0;

        if (this.weaponLevel == WeaponLevel.Maxed)
        {
            return 1;
        }
        else
        {
            return weaponLevel;
        }
    }

    public virtual void InitWeaponManager(WeaponID iWeaponID)
    {
        weaponID = iWeaponID;
        WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(iWeaponID);
        // A missing info entry is logged as an error, except for None and UnityParticleSlingshot,
        // which carry on with the current level, and FruitNinja, which returns silently.
        if (weaponInfo == null && iWeaponID != WeaponID.None && iWeaponID != WeaponID.UnityParticleSlingshot)
        {
            if (iWeaponID == WeaponID.FruitNinja)
            {
                return;
            }
            Debug.LogError("Can't find Weapon info for weapon Manager");
            return;
        }
        if (weaponInfo != null)
        {
            weaponInfo.updatedWeaponLevelDelegate += UpdatedWeaponLevelHandler;
            weaponLevel = weaponInfo.weaponLevel;
        }
        // Locked is treated as None so the manager still works.
        if (weaponLevel == WeaponLevel.Locked)
        {
            weaponLevel = WeaponLevel.None;
        }

        theTransform.position = GHConst.POS_OFF_SCREEN;
    }

    public virtual void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
        Vector3 lastMoveDistance = iEndedPos - iBeganPos;
        float distanceSqr = lastMoveDistance.sqrMagnitude;
        // A touch beginning only resets the timers and never fires.
        if (iTouchType == TouchType.OnBegan)
        {
            initialAutoFireTimer = coolDownInitialAutoFire;
            isAutoFiring = false;
            swipeTimer = MAX_SWIPE_TIME;
        }
        else if (coolDownTimer <= 0)
        {
            bool allowWeapon = false;

            if (iTouchType == TouchType.OnMoved)
            {
                // Moving fires only after the initial auto-fire delay has passed. isAutoFiring is
                // then set so that releasing with a tap does not fire again.
                if (initialAutoFireTimer < 0 && canAutoFire)
                {
                    allowWeapon = true;
                    isAutoFiring = true;
                    coolDownTimer = coolDownAutoFire[GetWeaponLevel()];
                }
            }
            else if (iTouchType == TouchType.OnEnded && swipeTimer > 0)
            {

                if (distanceSqr > MIN_DISTANCE_TO_AIM_SQUARED)
                {
                    allowWeapon = true;
                    coolDownTimer = coolDownClick[GetWeaponLevel()];
                }
                else
                {
                    if (coolDownTimer <= 0 && !isAutoFiring)
                    {
                        allowWeapon = true;
                        coolDownTimer = coolDownClick[GetWeaponLevel()];
                    }
                }
            }

            if (allowWeapon)
            {
                // Elapsed time is 1 - swipeTimer, because the timer started at 1. Example: a
                // 2-unit swipe in 0.5 s gives 4 / 0.25 = 16, divided by 30 is about 0.53, so force
                // is about 53%.
                float swipeSpeed = (distanceSqr) / (Mathf.Pow(1f - swipeTimer, 2));
                swipeSpeed /= SPEED_NORMALIZE_FACTOR;

                float multipliedlaunchForce = launchForce;


                // Auto-aim always uses full force. Speeds below 0.1 are clamped to 10%, and speeds
                // of 1 or more keep full force.
                if (tapToAutoAim)
                {
                    multipliedlaunchForce = launchForce;
                }
                else if (swipeSpeed < MIN_SWIPE_SPEED)
                {
                    multipliedlaunchForce = launchForce * MIN_SWIPE_SPEED;
                }
                else if (swipeSpeed < MAX_SWIPE_SPEED)
                {
                    multipliedlaunchForce = launchForce * swipeSpeed;
                }

                CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, multipliedlaunchForce, iTouchType);
            }
        }
    }

    protected virtual WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {

        WeaponScript weaponScript = null;

        int weaponLevel = GetWeaponLevel();

        // create the weapon
        bool allowCreation = false;
        // Creation is blocked only when maxCountPreventsCreation is set and a non-negative cap has
        // been reached.
        if (currentWeaponCount < maximumCount[weaponLevel] || maximumCount[weaponLevel] < 0 || maxCountPreventsCreation == false)
        {
            allowCreation = true;
        }
        // When over a positive cap and not blocked, this asks WeaponManagerHandler to remove a
        // weapon of this ID, passing the prefab's destroyTime.
        if (allowCreation && maximumCount[weaponLevel] > 0 && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation && weaponPrefab.GetComponent<WeaponScript>() != null)
        {
            WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
        }
        if (allowCreation)
        {
            GameObject weaponGO = null;

            if (registerWeapon)
            {
                weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);

            }
            else
            {
                weaponGO = Instantiate(weaponPrefab) as GameObject;
            }

            if (weaponGO != null)
            {
                weaponScript = weaponGO.GetComponent<WeaponScript>();
                // The subscription and the count are added together so DestroyWeaponHandler can
                // undo both.
                weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;
                currentWeaponCount++;
                Vector3 launchPos = iEndedPos;
                weaponScript.InitWeaponScript(iTouchedGO, launchPos, this.weaponLevel);
                LaunchWeapon(weaponScript, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
            }
        }

        return weaponScript;
    }

    protected virtual void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
    {
        Vector3 launchVector = Vector3.zero;

        // A non-zero vector is used as it is. With auto-aim, the target is a random point on the
        // segment from the boss body to its head. If there is no boss, no force is applied.
        if (iLaunchVector.sqrMagnitude > 0.001f)
        {
            launchVector = iLaunchVector;
        }
        else if (iTapToAutoAim)
        {
            BossScript bossScript = PlayScene.instance.GetBoss();
            if (bossScript == null)
            {
                return;
            }

            Vector3 randomPointBetweenHeadAndBody = ((bossScript.head.transform.position - bossScript.body.transform.position) * UnityEngine.Random.value) + bossScript.body.transform.position;
            Vector3 weaponPos = iWeaponScript.transform.position;

            launchVector = randomPointBetweenHeadAndBody - weaponPos;

        }else if(iLaunchVector.sqrMagnitude < 0.001f){
            
            float min = -0.3f;
            float max = 0.3f;
            
            // This gives an x from -0.3 to 0.3. For example, a roll of 0.5 gives 0, which is
            // straight up.
            float randNum = ((min - max) * UnityEngine.Random.value) + max;
            
            launchVector = new Vector3(randNum, 1,0);
            
            DraggableObject draggableObject = iWeaponScript.GetComponent<DraggableObject>();
            if (draggableObject != null){
                draggableObject.isDraggable = false;
                // Dragging stays off for 0.5 s so the upward launch is not cancelled by the same
                // touch.
                StartCoroutine(WaitAndEnableDragger(draggableObject));
            }
            
        }

        iWeaponScript.rigidbody.AddForce(launchVector.normalized * iLaunchForce, ForceMode.Acceleration);
        // Only the z and w components of the look rotation are kept.
        Quaternion newRotation = Quaternion.LookRotation(launchVector, new Vector3(0, 0, -1));
        newRotation.x = 0;
        newRotation.y = 0;

        iWeaponScript.transform.rotation = newRotation;
    }

    IEnumerator WaitAndEnableDragger(DraggableObject iDraggableObject){
    	yield return new WaitForSeconds(0.5f);
	    iDraggableObject.isDraggable = true;
    }

    public virtual void DeselectWeaponManager()
    {
        // Stopping by name first restarts the delay, so repeated deselects do not stack destroy
        // attempts.
        StopCoroutine("DestroyManagerSoon");
        StartCoroutine("DestroyManagerSoon");
    }

    protected virtual IEnumerator DestroyManagerSoon()
    {
        yield return new WaitForSeconds(DEFAULT_WEAPON_MANAGER_DESTROY_TIME);
        if (gameObject != null)
        {
            CheckAndDestroyWeaponManager();
        }
    }

    protected virtual void CheckAndDestroyWeaponManager()
    {
        // Destroys the manager only when no instances are alive and it is not the current weapon.
        // DestroyWeaponHandler calls this again as each instance goes.
        if (currentWeaponCount <= 0 && PlayScene.instance.GetCurrentWeaponID() != weaponID)
        {
            try
            {
                if (this != null && gameObject != null)
                {
                    Destroy(gameObject);
                }
            }
            catch
            {
                Debug.LogWarning("Caught strange weapon manager error");
            }
        }
    }

    public virtual void ReselectWeaponManager()
    {
        print("Reselected : " + weaponID);
    }

    public int GetWeaponCount()
    {
        return currentWeaponCount;
    }

    protected virtual void DestroyWeaponHandler(WeaponScript iWeaponScript)
    {
        iWeaponScript.destroyWeaponDelegate -= DestroyWeaponHandler;
        currentWeaponCount--;
        CheckAndDestroyWeaponManager();
    }

    void UpdatedWeaponLevelHandler(WeaponLevel iWeaponLevel)
    {
        weaponLevel = iWeaponLevel;
        print("UPGRADED to:" + iWeaponLevel);
    }

    protected virtual void bossDeathHandler(bool iIsDramaticKill, BossID iBossID, WeaponID iWeaponID, BodyPart iBodyPart)
    {
        // Applies only to kills by this weapon in rated-R mode. contactedLimbOnly severs the body
        // part that was hit, and allLimbs severs the head, both feet and both hands, each after a
        // severChance roll.
        if (iWeaponID == weaponID && GameModel.IsRatedR())
        {
            // chance of severing
            if (severLimbsOnKill == Sever.contactedLimbOnly && UnityEngine.Random.value < severChance)
            {
                PlayScene.instance.GetBoss().SeverBossLimb(iBodyPart.gameObject, true);
            }
            else if (severLimbsOnKill == Sever.allLimbs && UnityEngine.Random.value < severChance)
            {
                BossScript bossScript = PlayScene.instance.GetBoss();

                bossScript.SeverBossLimb(BodyPartType.Head, true);
                bossScript.SeverBossLimb(BodyPartType.LeftFoot, true);
                bossScript.SeverBossLimb(BodyPartType.RightFoot, true);
                bossScript.SeverBossLimb(BodyPartType.LeftHand, true);
                bossScript.SeverBossLimb(BodyPartType.RightHand, true);
            }
        }
    }

    protected virtual void OnDestroy()
    {
        // The boss death delegate is static, so it must be unsubscribed or a destroyed manager
        // would keep receiving calls.
        BossScript.bossDeathDelegate -= bossDeathHandler;
    }
}

/*
 * A beam gun raycasts each frame, while active and ready, from the muzzle toward aimTransform,
 * draws the beam to the contact point and moves the hit and create effects there. Update stores
 * the last hit collider and contact point. WeaponManagerAction, driven by touches, places and
 * rotates the gun and runs the click and auto-fire cooldowns and the ammo. On a shot it damages
 * and pushes whatever the latest raycast hit, and it may plant an ice spike on a wall. The
 * effects, beam renderer and background colour are rebuilt for the current weapon level in Start
 * and whenever the level changes.
 */
using UnityEngine;
using System.Collections;

public class IceGunWeaponManager : GunWeaponManager {

    /// <summary>
    /// One entry per weapon level, indexed by GetWeaponLevel(); the same holds for the other arrays
    /// here.
    /// </summary>
    public GameObject[] iceGunHitPS;
    public GameObject[] iceGunCreatePS;
    public LineRenderer[] iceBeamLineRenderer;
    public LayerMask mask;
    public float[] damage = new float[] { 1f, 1f };
    public float[] coinsPerHit = new float[] { 1f, 1.5f };
    public float explosionForce = 1000f;
    public float chanceToCreateSpike = 0.5f;

    public AudioSource iceGunAS;
    public AudioClip iceGunReloadSound;

    /// <summary>
    /// Written by Update's raycast and read when firing; a ray that misses leaves the previous
    /// collider in place.
    /// </summary>
    protected Collider lastHitCollider;

    private GameObject iceGunHitGO;
    private GameObject iceGunCreateGO;
    /// <summary>
    /// Chooses between the retract animation and an instant hide when a reload starts.
    /// </summary>
    protected bool canRetract = false;

    private LineRenderer iceBeamLR;

    /// <summary>
    /// False from the start of a reload until coolDownTimer reaches zero; the beam is drawn only
    /// while this is true.
    /// </summary>
    protected bool canFire = true;

    public GameObject BG;
    public Transform aimTransform;
    public Transform creatPSTransform;

    public Color[] colorBG = new Color[] { Color.blue, Color.blue };

    public GameObject iceSpikePrefab;

    private Vector3 contactedPoint = Vector3.zero;

    public WoundID woundID = WoundID.None;

    protected override void Start()
    {
        base.Start();

        WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(weaponID);
        // Removed again in OnDestroy so the level delegate does not call a destroyed manager.
        weaponInfo.updatedWeaponLevelDelegate += UpdatePSEffects;
        UpdatePSEffects(weaponInfo.weaponLevel);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        WeaponInfo weaponInfo = GameModel.instance.GetWeaponInfo(weaponID);
        weaponInfo.updatedWeaponLevelDelegate -= UpdatePSEffects;
    }

    protected void UpdatePSEffects(WeaponLevel iWeaponLevel)
    {
        // Destroys the previous effect before creating the one for the new level, so only one copy
        // exists. The new one starts at the off-screen position and is parented to the gun.
        if (iceGunHitPS != null)
        {
            if (iceGunHitGO != null)
                Destroy(iceGunHitGO);
            
            iceGunHitGO = Instantiate(iceGunHitPS[GetWeaponLevel()], GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
            if (iceGunHitGO != null)
            {
                iceGunHitGO.transform.parent = theTransform;
            }
        }

        if (iceGunCreatePS != null)
        {
            if (iceGunCreateGO != null)
                Destroy(iceGunCreateGO);

            iceGunCreateGO = Instantiate(iceGunCreatePS[GetWeaponLevel()], GHConst.POS_OFF_SCREEN, Quaternion.identity) as GameObject;
            if (iceGunCreateGO != null && creatPSTransform != null)
            {
                iceGunCreateGO.transform.parent = creatPSTransform;
            }
        }

        if (iceBeamLineRenderer != null)
        {
            // Hides every level's line renderer and keeps only the current level's one as
            // iceBeamLR; Update enables it while firing.
            foreach (LineRenderer lineRenderer in iceBeamLineRenderer)
            {
                lineRenderer.renderer.enabled = false;
            }
            iceBeamLR = iceBeamLineRenderer[GetWeaponLevel()];
        }

        if (BG != null && colorBG != null)
        {
            BG.GetComponent<tk2dSprite>().color = colorBG[GetWeaponLevel()];
        }
    }

    protected override void Update()
    {
        base.Update();

        // On the first frame with justReloaded set, enters the not-ready state. It then either
        // starts the retract animation, or at once hides the beam and effects, stops the looping
        // sound and plays the reload sound.
        if (canFire == true && justReloaded == true)
        {
            canFire = false;
            if (canRetract)
            {
                StartCoroutine(reloadAnimation());
            }
            else
            {
                iceBeamLR.renderer.enabled = false;
                if (iceGunHitGO != null)
                {
                    iceGunHitGO.transform.position = GHConst.POS_OFF_SCREEN;
                }
                if (iceGunCreateGO != null)
                {
                    iceGunCreateGO.transform.position = GHConst.POS_OFF_SCREEN;
                }
                if (iceGunAS != null)
                {
                    iceGunAS.Stop();
                }
                if(iceGunReloadSound != null)
                {
                    GHTool.PlaySound(iceGunReloadSound);
                }
            }
        }
        else if (canFire == false && coolDownTimer <= 0)
        {
            // Ready again once the cooldown has run out.
            canFire = true;
        }
        else if (canFire == false && canRetract == true)
        {
            // Part of an else-if chain, so it runs only while not ready and the cooldown is still
            // above zero; it keeps the beam stretched to the hit effect as that effect moves back.
            iceBeamLR.SetPosition(0, muzzleTransform.position);
            iceBeamLR.SetPosition(1, iceGunHitGO.transform.position);
        }

        if (weaponActive && canFire && iceBeamLR != null)
        {
            iceBeamLR.renderer.enabled = true;
            RaycastHit hit;
            // Not normalised, since Raycast only uses its direction; the 10 is the maximum
            // distance in world units.
            Vector3 offsetVector = (aimTransform.position - muzzleTransform.position) ;
            if (Physics.Raycast(muzzleTransform.position, offsetVector, out hit, 10f, mask))
            {
                lastHitCollider = hit.collider;
                contactedPoint = hit.point;
                // Moves the contact point to the gun's depth so the beam and effects stay in its
                // plane; explosion forces later use this point too.
                contactedPoint.z = theTransform.position.z;

                iceBeamLR.SetPosition(0, muzzleTransform.position);
                iceBeamLR.SetPosition(1, contactedPoint);

                if (iceGunHitGO != null)
                {
                    iceGunHitGO.transform.position = contactedPoint;
                }

                if (iceGunCreateGO != null)
                {
                    iceGunCreateGO.transform.localPosition = Vector3.zero;
                }

                // The looping sound starts only at full game volume.
                if (iceGunAS != null && !iceGunAS.isPlaying && GameModel.gameVolume == 1f)
                {
                    iceGunAS.Play();
                }
            }
        }
        else if (canFire && iceBeamLR != null)
        {
            // Ready but not touched: hide the beam and effects and stop the sound.
            iceBeamLR.renderer.enabled = false;
            if (iceGunHitGO != null)
            {
                iceGunHitGO.transform.position = GHConst.POS_OFF_SCREEN;
            }
            if (iceGunCreateGO != null)
            {
                iceGunCreateGO.transform.position = GHConst.POS_OFF_SCREEN;
            }
            if (iceGunAS != null)
            {
                iceGunAS.Stop();
            }
        }
    }

    protected IEnumerator reloadAnimation()
    {
        if (iceGunHitGO != null && iceGunCreateGO != null)
        {
            iceGunHitGO.transform.parent = theTransform;
            // Smoke emission pauses while the hit effect travels back to the muzzle over 0.25
            // seconds, and resumes once both effects are parked off-screen.
            iceGunHitGO.transform.Find("IceGunSmokePS").particleSystem.enableEmission = false;

            GHTool.MoveTo(iceGunHitGO, muzzleTransform.localPosition, 0.25f);

            yield return new WaitForSeconds(0.25f);
            iceBeamLR.renderer.enabled = false;

            iceGunHitGO.transform.position = GHConst.POS_OFF_SCREEN;
            iceGunCreateGO.transform.position = GHConst.POS_OFF_SCREEN;

            iceGunHitGO.transform.Find("IceGunSmokePS").particleSystem.enableEmission = true;
        }
    }

    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
        // Cooldowns for the current level: one for a released tap and one for repeated fire while
        // dragging.
        float coolDownManual = coolDownClick[GetWeaponLevel()];
        float coolDownAuto = coolDownAutoFire[GetWeaponLevel()];

        bool fire = false;

        // Clears the flag so Update reacts to a reload only once.
        justReloaded = false;

        // Unity's overloaded bool test, so a destroyed boss also counts as missing.
        if (!boss)
        {
            boss = PlayScene.instance.GetBoss();
        }

        if (iTouchType == TouchType.OnBegan)
        {
            weaponActive = true;
            kickStart = -1;

            Vector3 directionVector = Vector3.zero;
            if (boss != null)
            {
                directionVector = (boss.head.transform.position - iBeganPos).normalized;
            }
            // Places the gun 0.3 units from the touch toward the boss head; its depth depends on
            // whether the gun draws in front of the boss.
            Vector3 newPos = iBeganPos + (directionVector*0.3f);

            if (isGunInFrontOfBoss)
            {
                newPos.z = -0.54f;
            }
            else
            {
                newPos.z = -0.48f;
            }
            theTransform.position = newPos;

            if (boss != null)
            {
                RotateLauncher(theTransform.localPosition - boss.head.transform.position);

                flipScale = 1f;
                // Mirrors the gun on x when the head is to its left; flipScale also sets which way
                // the trigger turns.
                if (boss.head.transform.position.x < theTransform.position.x)
                    flipScale = -1f;

                Vector3 tempScale = theTransform.localScale;
                theTransform.localScale = new Vector3(flipScale * Mathf.Abs(tempScale.x), tempScale.y, tempScale.z);
            }

            initialAutoFireTimer = coolDownInitialAutoFire;

        }
        else if (iTouchType == TouchType.OnMoved)
        {
            Vector3 theDifVector = iEndedPos - theTransform.position;
            RotateLauncher(theDifVector);

            // Auto-fire while dragging needs both the initial delay and the cooldown to have run
            // out, and then restarts the cooldown with the auto value.
            if (initialAutoFireTimer <= 0f && coolDownTimer <= 0f)
            {
                fire = true;
                coolDownTimer = coolDownAuto;
            }
        }
        else if ((iTouchType == TouchType.OnEnded) && (allowManualFiring) && (coolDownTimer <= 0))
        {
            fire = true;
            coolDownTimer = coolDownManual;
        }

        // Checked before ammo is taken, so the shot that uses the last round still fires. With
        // ammoRemain at 1, the shot leaves 0 and the next call reloads instead of firing, turning
        // the trigger back.
        if (ammoRemain <= 0)
        {
            ReloadGun();
            fire = false;

            //Check the weapon trigger
            if (WeaponTrigger != null)
            {
                if (TriggerRotated)
                {
                    WeaponTrigger.transform.Rotate(0, 0, flipScale * Mathf.Abs(TriggerRotation));
                    
                    TriggerRotated = false;

                }
            }

        }


        if (fire)
        {
            ammoRemain--;

            // Uses the collider from the latest successful raycast, which may come from an earlier
            // frame if the ray has since missed.
            if (lastHitCollider != null)
            {
                BodyPart bodyPart = lastHitCollider.gameObject.GetComponent<BodyPart>();
                if (bodyPart != null)
                {
                    bodyPart.bossScript.AttackBoss(damage[GetWeaponLevel()], coinsPerHit[GetWeaponLevel()], woundID, weaponID, bodyPart);
                    if (bodyPart.rigidbody != null)
                    {
                        bodyPart.rigidbody.AddExplosionForce(explosionForce, contactedPoint, 1f);
                        // Pushes the boss body sideways, away from the muzzle: a part to the right
                        // of it gets +200, otherwise -200.
                        if (bodyPart.transform.position.x > muzzleTransform.position.x)
                        {
                            PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce(200, 0, 0, ForceMode.Acceleration);
                        }
                        else
                        {
                            PlayScene.instance.GetBossBodyTransform().rigidbody.AddForce(-200, 0, 0, ForceMode.Acceleration);
                        }
                    }
                }
                // Every rigidbody within 0.3 of the contact point gets an explosion force with an
                // upward lift of 0.5.
                Collider[] colliders = Physics.OverlapSphere(contactedPoint, 0.3f);
                foreach (Collider hit in colliders)
                {
                    if (hit == null) { continue; }
                    if (hit.rigidbody != null)
                    {
                        hit.rigidbody.AddExplosionForce(explosionForce, contactedPoint, 0.3f, 0.5f);
                    }
                }

                if (lastHitCollider.tag == GHConst.TAG_WALL)
                {
                    if (iceSpikePrefab != null)
                    {
                        if (UnityEngine.Random.value < chanceToCreateSpike)
                        {
                            GameObject spikeGO = PlayScene.instance.InstantiateManagedGO(iceSpikePrefab, contactedPoint, Quaternion.identity);
                            if (spikeGO != null && spikeGO.GetComponent<IceGunSpikeScript>() != null)
                            {
                                // Parented to the wall that was hit, so the spike's Start can read
                                // the wall's name to orient itself. The spike then uses this
                                // level's damage, coins and auto-fire cooldown.
                                spikeGO.transform.parent = lastHitCollider.transform;
                                IceGunSpikeScript spikeScript = spikeGO.GetComponent<IceGunSpikeScript>();
                                spikeScript.damage = damage[GetWeaponLevel()];
                                spikeScript.coinsPerHit = coinsPerHit[GetWeaponLevel()];
                                spikeScript.cooldown = coolDownAutoFire[GetWeaponLevel()];
                            }
                        }
                    }
                }

            }


            //Check the weapon trigger
            if (WeaponTrigger != null)
            {
                // Turns the trigger once per press, since TriggerRotated stops later shots from
                // turning it further; the reload and release paths turn it back by the opposite
                // amount.
                if (!TriggerRotated)
                {
                    WeaponTrigger.transform.Rotate(0, 0, -flipScale * Mathf.Abs(TriggerRotation));

                    TriggerRotated = true;

                }
            }


            // Pump, kick and shell effects run only when their arrays or prefabs are set.
            if(pumpDelay.Length > 0)
            {
                DoPump(pumpDelay[GetWeaponLevel()]);   
            }

            if (kickDist.Length > 0 && kickTime.Length > 0)
            {
                DoKick(iEndedPos - theTransform.position);
            }

            if (bulletShellPrefab != null && bulletShellPopTransform != null)
            {
                PopBulletShell(bulletShellPopTransform.position);
            }

        }

        if (iTouchType == TouchType.OnEnded)
        {
            // Releasing the touch parks the gun off-screen and deactivates it, so Update hides the
            // beam on the next frame.
            theTransform.position = GHConst.POS_OFF_SCREEN;

            //Check the weapon trigger
            if (WeaponTrigger != null)
            {
                if (TriggerRotated)
                {
                    WeaponTrigger.transform.Rotate(0, 0, flipScale * Mathf.Abs(TriggerRotation));

                    TriggerRotated = false;

                }
            }

            weaponActive = false;
        }
    }
}

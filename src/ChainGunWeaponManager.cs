/*
 * Speeds up auto-fire the longer fire is held. The per-level auto-fire cooldown starts at the
 * value captured in Awake and falls linearly to coolDownAutoFireLower over spinUpTime seconds.
 * Releasing, deactivating or nearly emptying the weapon puts the cooldown back to the captured
 * upper value. The bullet belt sprite alternates frames on each pump and is hidden for most of a
 * reload.
 */
using UnityEngine;
using System.Collections;

public class ChainGunWeaponManager : GunWeaponManager {
    
    protected float currentCoolDownRate;
    public float spinUpTime = 6;
    public float[] coolDownAutoFireLower = new float[2];
    protected float[] coolDownAutoFireUpper = new float[2];
    protected float clickDownTime = -1;
    protected float previousInitialAutoFireTimer;

    public tk2dSprite bulletSprite;
    protected int bulletFrame = 0;
    
    protected override void Awake() {
        base.Awake();
        // Only levels 0 and 1 are captured, so coolDownAutoFire needs at least two entries.
        for (int i = 0; i < 2; i++) {
            coolDownAutoFireUpper[i] = coolDownAutoFire[i];
        }
    }

    protected override void Update() {
        base.Update();
        if (initialAutoFireTimer <= 0 && weaponActive) {
            // The hold start is stamped on the frame auto-fire begins (the timer was above zero
            // last frame) and again on every frame the magazine is still full.
            if (previousInitialAutoFireTimer>0 || ammoRemain == ammoCount[GetWeaponLevel()]) {
                clickDownTime = Time.time;
            }

            if (Time.time <= clickDownTime + spinUpTime) {
                // With spinUpTime 6 and 3 s held, the range is 0.5 and the cooldown sits halfway
                // between lower and upper; after 6 s it stays at lower.
                float coolDownAutoFireRange = 1- (Time.time - clickDownTime) / spinUpTime;
                coolDownAutoFire[GetWeaponLevel()] = coolDownAutoFireLower[GetWeaponLevel()] + coolDownAutoFireRange * (coolDownAutoFireUpper[GetWeaponLevel()] - coolDownAutoFireLower[GetWeaponLevel()]);
            } else {
                coolDownAutoFire[GetWeaponLevel()] = coolDownAutoFireLower[GetWeaponLevel()];
            }

        } else {
            clickDownTime = -1;
        }

        if (!weaponActive || ammoRemain <= 1) {
            coolDownAutoFire[GetWeaponLevel()] = coolDownAutoFireUpper[GetWeaponLevel()];
        }

        previousInitialAutoFireTimer = initialAutoFireTimer;
    }

    protected override void DoPump(float ipumpDelay) {
        base.DoPump(ipumpDelay);
        if (bulletSprite != null) {
            if (bulletFrame == 0) {
                bulletSprite.spriteId = bulletSprite.GetSpriteIdByName("ChaingunBullet0");
                bulletFrame = 1;
            } else {
                bulletSprite.spriteId = bulletSprite.GetSpriteIdByName("ChaingunBullet1");
                bulletFrame = 0;
            }
        }
    }

    protected override void ReloadGun() {
        if (bulletSprite != null) {
            bulletSprite.color = Vector4.zero;
        }
        base.ReloadGun();
        // Bullets reappear 1.3 s before the reload time ends, e.g. 0.7 s into a 2.0 s reload.
        StartCoroutine(showBulletsAgain(reloadTime[GetWeaponLevel()] - 1.3f));
    }

    protected IEnumerator showBulletsAgain(float time) {
        yield return new WaitForSeconds(time);
        if (bulletSprite != null) {
            bulletSprite.color = Color.white;
        }
    }
}

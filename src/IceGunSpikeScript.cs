/*
 * An ice spike attaches to a wall and turns according to its parent's name. It fades and scales
 * in, arms its collider after half a second, then fades out and destroys itself after ten seconds.
 * While armed, contact with a boss body part pushes the boss body along the spike's up axis and
 * damages it. The cooldown timer is static, so all spikes share it.
 */
using UnityEngine;
using System.Collections;

public class IceGunSpikeScript : MonoBehaviour {
    public GameObject hitPS;

    public float damage = 1f;
    public float cooldown = 0.5f;
    public float coinsPerHit = 1f;

    Color COLOR_INVISIBLE = new Color(1, 1, 1, 0);

    tk2dSprite sprite;
    private static float hitTimer = 0;

    /// <summary>
    /// Static cache of the boss, filled on the first qualifying contact.
    /// </summary>
    private static BossScript boss = null;

    protected void Start() {
        // Stays off until startAnimation enables it, so the spike cannot hit while invisible.
        collider.enabled = false;

        Vector3 oldPos = transform.position;
        oldPos.z = -0.54f;
        transform.position = oldPos;

        // Needs a parent, because its name picks the rotation; any other parent gets no rotation
        // and a small downward nudge.
        string parentName = transform.parent.name;

        float angle = 0;

        if (parentName.Contains("LeftWall")) {
            angle = 270;
        } else if (parentName.Contains("RightWall")) {
            angle = 90;
        } else if (parentName.Contains("TopWall")) {
            angle = 180;
        } else {
            transform.position += new Vector3(0, -0.1f, 0);
        }

        transform.Rotate(0, 0, angle);

        sprite = GetComponent<tk2dSprite>();
        // Without a sprite the fades cannot work, so the spike removes itself.
        if (sprite == null) {
            Destroy(gameObject);
            return;
        }

        sprite.color = COLOR_INVISIBLE;

        StartCoroutine(startCountdown());
        StartCoroutine(startAnimation());
    }

    protected IEnumerator startAnimation() {
        GHTool.FadeTo(gameObject, 1f, 0.5f);

        GHTool.ScaleTo(gameObject, Vector3.one * Random.Range(1.2f, 1.5f), 1f);

        yield return new WaitForSeconds(0.5f);
        collider.enabled = true;
    }

    protected IEnumerator startCountdown() {
        yield return new WaitForSeconds(10f);
        GHTool.FadeTo(gameObject, 0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    protected void OnTriggerEnter(Collider iCollider) {
        if (iCollider.tag == GHConst.TAG_BODY_PART) {
            // Because hitTimer is shared, with cooldown 0.5 all spikes together deal at most one
            // hit per half second.
            if (Time.time - cooldown > hitTimer) {
                hitTimer = Time.time;

                // The first qualifying contact only fetches the boss but still uses up the
                // cooldown; damage starts on the next contact.
                if (boss == null) {
                    boss = PlayScene.instance.GetBoss();
                } else {
                    if (!boss.IsBossDead()) {
                        boss.body.rigidbody.AddForce(transform.up * 400f, ForceMode.Acceleration);
                        boss.AttackBoss(damage, coinsPerHit, WoundID.None, WeaponID.IceGun, boss.body);
                        if (Random.value < 0.5f) {
                            boss.PlayOuchAction();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as OnTriggerEnter, plus a hit effect at the touching collider, so a body part resting
    /// on the spike keeps taking a hit every cooldown.
    /// </summary>
    protected void OnTriggerStay(Collider iCollider) {
        if (iCollider.tag == GHConst.TAG_BODY_PART) {
            if (Time.time - cooldown > hitTimer) {
                hitTimer = Time.time;

                if (boss == null) {
                    boss = PlayScene.instance.GetBoss();
                } else {
                    if (!boss.IsBossDead()) {
                        boss.body.rigidbody.AddForce(transform.up * 400f, ForceMode.Acceleration);
                        boss.AttackBoss(damage, coinsPerHit, WoundID.None, WeaponID.IceGun, boss.body);
                        if (Random.value < 0.5f) {
                            boss.PlayOuchAction();
                        }
                        if (hitPS != null)
                        {
                            PlayScene.instance.InstantiateManagedGO(hitPS, iCollider.transform.position, Quaternion.identity);
                        }
                    }
                }
            }
        }
    }
}

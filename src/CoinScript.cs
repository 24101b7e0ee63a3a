/*
 * A coin or diamond pickup in the play scene. Each frame it tests new touches and left clicks
 * against its own position. On a hit it flies to the menu coin counter while fading, and credits
 * its amount when the flight ends. The collecting flag makes the pickup fire only once.
 */
using System.Collections;
using UnityEngine;

public class CoinScript : MonoBehaviour
{
    public float coinAmount = 1f;
    public bool isDiamond;
    public AudioClip collectSound;

    protected float touchCircleBigger = 0.45f;

    protected bool collecting;

    protected static float FLY_TIME = 0.5f;

    void Start()
    {

    }

    void Update()
    {
        CheckForTouches();
    }

    protected virtual void CheckForTouches()
    {
        if (collecting) return;
        // No pickups while a HUD menu is open.
        if (HUD.IsMenuOpen()) return;

        bool checkTouch = false;
        Vector3 touchPos = Vector3.zero;

        // If several touches begin in the same frame, only the last one is tested; a mouse click
        // in that frame replaces it.
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                checkTouch = true;
                touchPos = GHTool.GetWorldPos(t.position);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            checkTouch = true;
            touchPos = GHTool.GetWorldPos(Input.mousePosition);
        }

        if (checkTouch)
        {
            float sqrMagnitude = (transform.position - touchPos).sqrMagnitude;

            // The squared distance is compared with 0.45, so the hit radius is about 0.67 world
            // units.
            if (sqrMagnitude < touchCircleBigger)
            {
                CollectCoin();
            }
        }
    }

    protected virtual void CollectCoin()
    {
        collecting = true;

        GHTool.PlaySound(collectSound, 0.5f);
        StartCoroutine ("CollectSoon");
    }

    protected virtual IEnumerator CollectSoon()
    {
        // A random delay of up to 0.5 s staggers coins collected at the same time.
        yield return new WaitForSeconds(Random.value * 0.5f);

        if (collider != null)
        {
            Destroy(collider);
        }

        Vector3 newPos = GameModel.instance.GetMenuCoinPositionInPlayScene();
        newPos.z = -0.54f;

        GHTool.MoveTo(this.gameObject, newPos, FLY_TIME);
        GHTool.FadeTo(this.gameObject, 0f, FLY_TIME);

        // Made kinematic so physics does not act on the object during the scripted flight.
        rigidbody.isKinematic = true;

        StartCoroutine("DestroySoon");
    }

    protected virtual IEnumerator DestroySoon()
    {
        yield return new WaitForSeconds(FLY_TIME);

        // The credit is applied only after the flight, just before the object is destroyed.
        if (isDiamond)
        {
            GameModel.instance.AddDiamonds(coinAmount, IncomeType.None);
        }
        else
        {
            GameModel.instance.AddCoins(coinAmount, IncomeType.None);
        }

        GHTool.PlaySound(collectSound, 0.5f);

        Destroy(this.gameObject);
    }

    public void Selected()
    {
        Debug.Log("Selected", this);
    }
}

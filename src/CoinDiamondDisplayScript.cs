/*
 * Keeps the coin, diamond and revive labels in step with the player's totals in GameModel. Start
 * fills the labels, then subscribes to GameModel's static update delegates. Each handler restarts
 * a named coroutine that counts its label in short steps from the value now shown toward the new
 * total, or jumps straight to the total for small changes. OnDestroy removes the handlers, so the
 * static delegates let go of this component.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoinDiamondDisplayScript : MonoBehaviour
{
    public SpriteText coinText;
    public SpriteText diamondText;
    public SpriteText reviveText;

    /// <summary>
    /// Changes smaller than this in absolute size skip the counting animation and just set the
    /// final number.
    /// </summary>
    private static float MIN_COIN_ANIMATION = 4f;
    private static float TOTAL_ANIMATION_TIME = 0.2f;
    private static float DELAY_PER_INCREMENT = 0.02f;
    /// <summary>
    /// About ten steps: 0.2 s of animation divided into 0.02 s waits.
    /// </summary>
    private static float TOTAL_INCREMENTS = TOTAL_ANIMATION_TIME / DELAY_PER_INCREMENT;

    /// <summary>
    /// The fractional value currently shown; keeping the in-between amount lets a restarted
    /// animation carry on from what the player sees.
    /// </summary>
    private float currentCoinDisplay;
    private float currentDiamondDisplay;
    private float currentReviveDisplay;

    void Start()
    {
        this.currentCoinDisplay = GameModel.instance.playerInfo.coins;
        this.currentDiamondDisplay = GameModel.instance.playerInfo.diamonds;
        this.currentReviveDisplay = GameModel.instance.playerInfo.revives;

        SetCoinText((int)GameModel.instance.playerInfo.coins);
        SetDiamondText((int)GameModel.instance.playerInfo.diamonds);
        SetReviveText(GameModel.instance.playerInfo.revives);

        // Subscribed only after the labels are filled, so later events animate from those starting
        // values.
        GameModel.updateCoinsDelegate += UpdateCoinsHandler;
        GameModel.updateDiamondsDelegate += UpdateDiamondsHandler;
        GameModel.updateHeartsDelegate += UpdateHeartsHandler;
    }

    /// <summary>
    /// Each label is optional; a missing one is simply not updated.
    /// </summary>
    private void SetCoinText(int iAmount)
    {
        if (coinText != null)
            this.coinText.Text = iAmount.ToString();
    }

    private void SetDiamondText(int iAmount)
    {
        if (diamondText != null)
            this.diamondText.Text = iAmount.ToString();
    }

    private void SetReviveText(int iAmount)
    {
        if (reviveText != null)
            this.reviveText.Text = iAmount.ToString();
    }

    private void OnDestroy()
    {
        GameModel.updateCoinsDelegate -= UpdateCoinsHandler;
        GameModel.updateDiamondsDelegate -= UpdateDiamondsHandler;
        GameModel.updateHeartsDelegate -= UpdateHeartsHandler;
    }

    protected void UpdateCoinsHandler(float iCoins)
    {
        // Stopping by name works because the coroutine is also started by name. A new update in
        // the middle of a count cuts the old run, and the new one continues from
        // currentCoinDisplay.
        this.StopCoroutine("WaitAndUpdateCoins");
        this.StartCoroutine("WaitAndUpdateCoins", iCoins);
    }

    private IEnumerator WaitAndUpdateCoins(float iCoins)
    {
        // The target comes from the model, not from the argument; the argument only decides
        // whether to animate.
        float endCoinAmount = GameModel.instance.playerInfo.coins;
        // Example: shown 100 and new total 150 give a step of 5 per increment, reaching 150 after
        // the ten waits.
        float incrementPerDelay = (endCoinAmount - currentCoinDisplay) / TOTAL_INCREMENTS;

        if (System.Math.Abs(iCoins) >= MIN_COIN_ANIMATION)
        {
            for(int i=0;i < TOTAL_INCREMENTS; i++)
            {
                this.currentCoinDisplay += incrementPerDelay;
                int newInt = (int)this.currentCoinDisplay;

                SetCoinText(newInt);

                yield return new WaitForSeconds(DELAY_PER_INCREMENT);
            }
        }

        // Always finishes on the exact total, which also covers float drift and the no-animation
        // case.
        SetCoinText((int)endCoinAmount);
        this.currentCoinDisplay = endCoinAmount;
    }

    protected void UpdateDiamondsHandler(float iDiamonds)
    {
        this.StopCoroutine("WaitAndUpdateDiamonds");
        this.StartCoroutine("WaitAndUpdateDiamonds", iDiamonds);
    }

    private IEnumerator WaitAndUpdateDiamonds(float iDiamonds)
    {
        float endDiamondAmount = GameModel.instance.playerInfo.diamonds;
        float incrementPerDelay = (endDiamondAmount - currentDiamondDisplay) / TOTAL_INCREMENTS;

        if (System.Math.Abs(iDiamonds) >= MIN_COIN_ANIMATION)
        {
            for(int i=0;i < TOTAL_INCREMENTS; i++)
            {
                this.currentDiamondDisplay += incrementPerDelay;
                int newInt = (int)this.currentDiamondDisplay;

                SetDiamondText(newInt);

                yield return new WaitForSeconds(DELAY_PER_INCREMENT);
            }
        }

        SetDiamondText((int)endDiamondAmount);
        this.currentDiamondDisplay = endDiamondAmount;
    }

    /// <summary>
    /// Hearts events drive the revives count and its label.
    /// </summary>
    protected void UpdateHeartsHandler(int iRevives)
    {
        this.StopCoroutine("WaitAndUpdateHearts");
        this.StartCoroutine("WaitAndUpdateHearts", iRevives);
    }

    private IEnumerator WaitAndUpdateHearts(float iRevives)
    {
        float endReviveAmount = GameModel.instance.playerInfo.revives;
        float incrementPerDelay = (endReviveAmount - currentReviveDisplay) / TOTAL_INCREMENTS;

        // Revives use the same threshold as coins.
        if (System.Math.Abs(iRevives) >= MIN_COIN_ANIMATION)
        {
            for(int i=0;i < TOTAL_INCREMENTS; i++)
            {
                this.currentReviveDisplay += incrementPerDelay;
                int newInt = (int)this.currentReviveDisplay;

                SetReviveText(newInt);

                yield return new WaitForSeconds(DELAY_PER_INCREMENT);
            }
        }

        SetReviveText((int)endReviveAmount);
        this.currentReviveDisplay = endReviveAmount;
    }
}

/*
 * Shows a combo counter pinned to the main camera, built from number sprites used in rotation, a
 * fill bar and a screen-border tint that grows with the count. DisplayCombo is called per hit: it
 * pushes all counters back and brings the next one forward, enlarged, tilted and recoloured. It
 * also refills the bar and spawns a level-up effect at fixed counts. Update fades the counters
 * left in back and shrinks the enlarged one. ShowFinalScore moves the display to the screen centre
 * and grows it, and ResetAll, run three seconds later, hides everything and puts it back.
 */
using System.Collections;
using UnityEngine;

public class ComboScript : MonoBehaviour
{
    /// <summary>
    /// Index of the counter now in front; DisplayCombo cycles it through 0, 1 and 2.
    /// </summary>
    protected int showCounter;
    protected int comboCount;

    public Transform LvlUpLocation;
    public GameObject LvlUpPs;
    public GameObject[] hitCounters;
    protected SpriteText[] comboSpriteCount;

    public GameObject BarBack;
    public GameObject BarBar;
    public GameObject BarBorder;
    public Transform barBottomTran;

    private Vector3 barTop;
    private Vector3 barBottom;
    
    public int maxCombo = 100;
    /// <summary>
    /// The front and back slots differ only in z, -0.01 for front and 0 for back; Update fades
    /// whatever sits at z 0.
    /// </summary>
    private Vector3 COUNT_FRONT = new Vector3(0f, 0f, -0.01f);
    private Vector3 COUNT_BACK = new Vector3(0f, 0f, 0f);
    private Vector3 SCREEN_POSITION = new Vector3(0.74f, -0.5f, -2.5f);

    /// <summary>
    /// Counts that spawn the level-up particle effect.
    /// </summary>
    private int LEVEL_ONE = 100;
    private int LEVEL_TWO = 110;
    private int LEVEL_THREE = 120;
    private int LEVEL_FOUR = 130;

    protected void Start()
    {
        FontModel fontModel = GameModel.instance.fontModel;
       
        this.comboSpriteCount = new SpriteText[this.hitCounters.Length];

        for (int i = 0; i < this.hitCounters.Length; i++)
        {
            this.comboSpriteCount[i] = this.hitCounters[i].GetComponent<SpriteText>();
            this.comboSpriteCount[i].Text = " ";
        }

        // Both slots take x and y from the first counter, so every counter sent to a slot lands on
        // the same spot, and only z and fading tell them apart.
        COUNT_FRONT.x = this.hitCounters[0].transform.localPosition.x;
        COUNT_FRONT.y = this.hitCounters[0].transform.localPosition.y;
        COUNT_BACK.x = this.hitCounters[0].transform.localPosition.x;
        COUNT_BACK.y = this.hitCounters[0].transform.localPosition.y;

        // Parented to the camera so the display stays at a fixed place on screen while the camera
        // moves.
        transform.parent = PlayScene.instance.mainCamera.transform;
        transform.localPosition = SCREEN_POSITION;

        // The bar's starting position is taken as full; barBottomTran marks where an empty bar
        // sits.
        barTop = BarBar.transform.localPosition;
        barBottom = barBottomTran.localPosition;

        HideText();


        // Each counter starts 0.6 units above its starting position; ShowFinalScore later moves
        // them all down by the same 0.6.
        for (int i = 0; i < this.hitCounters.Length; i++)
        {
            Vector3 tempPos = hitCounters[i].transform.localPosition;
            tempPos.y += 0.6f;
            this.hitCounters[i].transform.localPosition = tempPos;
        }
    }

    protected void Update()
    {
        for (int i = 0; i < this.hitCounters.Length; i++)
        {
            // The exact compare with 0 picks out counters in the back slot. Each frame removes
            // 0.05 alpha, so a counter fades out in about 20 frames.
            if (this.hitCounters[i].transform.localPosition.z == 0)
            {
                Color tempColor = this.comboSpriteCount[i].Color;
                tempColor.a -= 0.05f;
                this.comboSpriteCount[i].Color = tempColor;
            }

            // Undoes the 1.5x pop from DisplayCombo by 0.1 per frame, roughly five frames from
            // 1.5.
            if(hitCounters[i].transform.localScale.x > 1)
            {
                Vector3 tempScale = hitCounters[i].transform.localScale;
                tempScale.x -= 0.1f;
                tempScale.y -= 0.1f;
                tempScale.z -= 0.1f;
                hitCounters[i].transform.localScale = tempScale;
            }
        }
    }

    public void ResetAll()
    {
        HideText();
        transform.localScale = Vector3.one;
        transform.localPosition = SCREEN_POSITION;
    }

    public void ShowText()
    {
        DisplayCombo(0);
        this.ShowBar();
    }

    public void HideText()
    {
        foreach (SpriteText comboText in this.comboSpriteCount)
        {
            Color tempColor = comboText.Color;
            tempColor.a = 0;
            comboText.Color = tempColor;
        }
        this.HideBar();
    }

    public void ShowBar()
    {
        Color tempColor = BarBack.GetComponent<tk2dSprite>().color;
        tempColor.a = 1;
        BarBack.GetComponent<tk2dSprite>().color = tempColor;

        tempColor = BarBar.GetComponent<tk2dSprite>().color;
        tempColor.a = 1;
        BarBar.GetComponent<tk2dSprite>().color = tempColor;

        tempColor = BarBorder.GetComponent<tk2dSprite>().color;
        tempColor.a = 1;
        BarBorder.GetComponent<tk2dSprite>().color = tempColor;

    }

    public void HideBar()
    {
        Color tempColor = BarBack.GetComponent<tk2dSprite>().color;
        tempColor.a = 0;
        BarBack.GetComponent<tk2dSprite>().color = tempColor;

        tempColor = BarBar.GetComponent<tk2dSprite>().color;
        tempColor.a = 0;
        BarBar.GetComponent<tk2dSprite>().color = tempColor;

        tempColor = BarBorder.GetComponent<tk2dSprite>().color;
        tempColor.a = 0;
        BarBorder.GetComponent<tk2dSprite>().color = tempColor;
    }

    public void DisplayCombo(int count)
    {
        this.comboCount = count;

        // Advances before use, so the first call after start shows counter 1.
        this.showCounter = (this.showCounter + 1) % 3;

        for (int i = 0; i < this.comboSpriteCount.Length; i++)
            this.comboSpriteCount[i].gameObject.transform.localPosition = COUNT_BACK;

        Vector3 newRot = transform.rotation.eulerAngles;
        // Integer Random.Range excludes the upper bound, giving a tilt from -20 to 19 degrees.
        newRot.z = Random.Range(-20, 20);

        GHTool.RotateTo(hitCounters[showCounter], newRot, 0f);
        hitCounters[showCounter].transform.localScale = Vector3.one * 1.5f;
        hitCounters[showCounter].transform.localPosition = COUNT_FRONT;
        comboSpriteCount[showCounter].Text = count.ToString();

        Color tempColor = comboSpriteCount[showCounter].Color;
        // Green drops as the count grows: count 40 gives 0.6, and count 100 gives 0.
        tempColor.g = 1f - count / 100f;
        tempColor.a = 1;
        comboSpriteCount[showCounter].Color = tempColor;
        
        // Border alpha reaches 1 at a combo of 50; count 20 gives 0.4.
        PlayScene.instance.mainCameraScript.SetBorderAlpha(count * 2f / 100f);

        Vector3 tempScale = BarBar.transform.localScale;
        // Reduces to count / maxCombo: with maxCombo 100 and count 30 the bar is 0.3 tall, and it
        // is capped at full once the count passes maxCombo.
        tempScale.y = 1f - (float)(maxCombo - count) / (float)maxCombo;
        if (tempScale.y > 1f) tempScale.y = 1f;
        BarBar.transform.localScale = tempScale;

        Vector3 tempPos = barBottom;
        // Moves the bar in step with its scale: at 0.3 it sits 30% of the way from barBottom to
        // barTop.
        tempPos.y = (barTop.y - barBottom.y) * tempScale.y + barBottom.y;
        if (tempPos.y > barTop.y) tempPos.y = barTop.y;
        BarBar.transform.localPosition = tempPos;

        // Only exact matches trigger, so a call that jumps past one of these counts spawns no
        // effect.
        if (count == LEVEL_ONE || count == LEVEL_TWO || count == LEVEL_THREE || count == LEVEL_FOUR)
        {
            PlayScene.instance.InstantiateManagedGO(LvlUpPs, LvlUpLocation.position, Quaternion.identity);
        }

    }

    public void ShowFinalScore()
    {
        this.HideBar();

        for (int i = 0; i < this.hitCounters.Length; i++)
        {
            Vector3 tempPos = hitCounters[i].transform.localPosition;
            tempPos.y -= 0.6f;
            this.hitCounters[i].transform.localPosition = tempPos;
        }

        // Keeps its own z, so only x and y move to the camera centre.
        Vector3 newPos = PlayScene.instance.mainCameraScript.transform.position;
        newPos.z = this.transform.position.z;
        GHTool.MoveTo(this.gameObject, newPos, 1);
        GHTool.ScaleTo(this.gameObject, Vector3.one * 2, 3);
        // ResetAll runs after the same 3 s the scale-up takes, returning the display to its normal
        // size and place.
        this.StartCoroutine(HideAfter(3));
    }

    public int GetComboCount()
    {
        return this.comboCount;
    }

    protected IEnumerator HideAfter(float time)
    {
        yield return new WaitForSeconds(time);
        this.ResetAll();
    }
}

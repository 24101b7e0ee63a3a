using UnityEngine;

/// <summary>
/// The store promotion panel: it tells the bonus percentage and, for the timed promotion, the time
/// left. HUD shows it while the menu is open on the store tab and hides it otherwise.
/// </summary>
public class IAPPromotionPanelScript : MonoBehaviour
{
	public SpriteText titleText;
	public SpriteText descriptionText;
	public SpriteText actQuickText;
	public SpriteText timerText;

	public Vector3 showPos = new Vector3(0f, 1.2f, -1f);
	public Vector3 hidePos = new Vector3(0f, 3f, -1f);

	private const float MOVE_DURATION = 0.3f;

	void Start()
	{
		FontModel f = GameModel.instance.fontModel;
		f.SetPromoPanelTitleFont(titleText);
		f.SetPromoPanelDescriptionFont(descriptionText);
		f.SetPromoPanelActQuickTextFont(actQuickText);
		f.SetPromoPanelTimerFont(timerText);
		if (descriptionText != null)
		{
			descriptionText.Text = "+" + Mathf.RoundToInt(GameModel.instance.iAPHandler.GetBonusPercentage() * 100f) + "%";
		}
	}

	void Update()
	{
		if (timerText != null)
		{
			System.TimeSpan timeLeft = GameModel.instance.iAPHandler.GetPromotionTimeLeft();
			timerText.Text = timeLeft > System.TimeSpan.Zero ? GHTool.GetTimeSpanInString(timeLeft) : string.Empty;
		}
	}

	public void ShowPanel(bool iShow, bool iWithAnimation)
	{
		Vector3 pos = iShow ? showPos : hidePos;
		if (iWithAnimation)
		{
			GHTool.MoveTo(gameObject, pos, MOVE_DURATION, 0f, EZAnimation.EASING_TYPE.Spring);
		}
		else
		{
			GHTool.StopAnimation(gameObject);
			transform.localPosition = pos;
		}
	}
}

// Stands in for the ad and offer networks' SDKs (video ads, offer wall, action reports) and the store's rate-this-game prompt: no ad is ever fetched, shown or completed, and nothing is rated.
using System;

public static class AdServices
{
	/// <summary>
	/// No video is ever fetched.
	/// </summary>
	public static bool IsVideoReady()
	{
		return false;
	}

	/// <summary>
	/// Returns whether a video was shown; none is, so iCompleted is never called.
	/// </summary>
	public static bool ShowVideo(string iPlacement, Action iCompleted)
	{
		return false;
	}

	/// <summary>
	/// Returns whether the offer wall was shown; it never is.
	/// </summary>
	public static bool ShowOfferWall()
	{
		return false;
	}

	/// <summary>
	/// The currency earned on the offer wall since the last call: always none.
	/// </summary>
	public static int TakeOfferWallCurrency()
	{
		return 0;
	}

	public static void ReportAction(string iActionID)
	{
	}

	/// <summary>
	/// Returns whether the rate prompt was shown; it never is, so iRated is never called.
	/// </summary>
	public static bool ShowRatePrompt(Action iRated)
	{
		return false;
	}
}

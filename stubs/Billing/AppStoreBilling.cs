// Stands in for the app store's in-app billing service: it answers every purchase unpaid; only a test's own call to SetAnswerPaidForTest makes it answer paid.
using System;

public static class AppStoreBilling
{
	private static bool answerPaid = false;

	/// <summary>
	/// For tests only: the game never calls this. EngineHost.Reset does not clear it, so a test
	/// that sets it puts it back.
	/// </summary>
	public static void SetAnswerPaidForTest(bool iPaid)
	{
		answerPaid = iPaid;
	}

	/// <summary>
	/// Asks the store to buy a product; the answer (product, paid) comes back at once.
	/// </summary>
	public static void Purchase(string iProductID, Action<string, bool> iAnswer)
	{
		if (iAnswer != null)
		{
			iAnswer(iProductID, answerPaid);
		}
	}
}

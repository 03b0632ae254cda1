// Stand-in for the SmartIAP billing plug-in (a billing service, not rebuilt). It answers unpaid: every
// purchase is refused unless a test's own call sets pays. Restore hands back what was bought from it.
using UnityEngine;

public class SmartIAP
{
	/// <summary>The store that Instance answers; a test may put a new one in place.</summary>
	public static SmartIAP current = new SmartIAP();
	public static SmartIAP Instance() { return current; }

	/// <summary>Set only by a test's own call; no run of the program sets it.</summary>
	public bool pays;
	/// <summary>Raised with the product id of each completed purchase or restore.</summary>
	public event Action<string> Purchased;
	readonly List<string> bought = new List<string>();

	public void Purchase(string productId)
	{
		if (!pays)
		{
			Debug.Log("SmartIAP: purchase of " + productId + " refused");
			return;
		}
		bought.Add(productId);
		Deliver(productId);
	}

	public void RestoreCompletedTransactions()
	{
		bought.Distinct().ToList().ForEach(Deliver);
	}

	void Deliver(string productId)
	{
		Debug.Log("SmartIAP: " + productId + " delivered");
		if (Purchased != null) Purchased(productId);
	}
}

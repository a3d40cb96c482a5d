/*
 * Pairs an in-game currency with an amount to express a price.
 */
using UnityEngine;
using UnityEngine.UI;

public struct ItemCost
{
	public InGameCurrency currency;
	public int amount;
	public ItemCost(InGameCurrency c, int a)
	{
		currency = c;
		amount = a;
	}
}	

// Stand-in for the Android Native plugin's Google Play billing (AndroidInAppPurchaseManager): a plain stand-in for a service,
// not the real plugin. It always answers unpaid: store setup succeeds, every purchase fails as cancelled by the user, the
// inventory is empty and consuming what was not bought fails. Only a test's own call may set NextPurchaseSucceeds.
// Results arrive one frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingResponseCodes
{
	public const int BILLING_RESPONSE_RESULT_OK = 0;
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
	public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess
	{
		get { return response == BillingResponseCodes.BILLING_RESPONSE_RESULT_OK; }
	}
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string SKU)
	{
		return Find(SKU) != null;
	}

	internal GooglePurchaseTemplate Find(string SKU)
	{
		foreach (GooglePurchaseTemplate p in purchases)
		{
			if (p.SKU == SKU)
				return p;
		}
		return null;
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// Test-only switch: when a test sets it, the next purchase succeeds once (the SKU goes into the inventory) and the flag
	// resets. Nothing in the game or the player sets it.
	public static bool NextPurchaseSucceeds;

	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	public AndroidInventory inventory = new AndroidInventory();

	bool _isConnected;

	public bool IsConnectd
	{
		get { return _isConnected; }
	}

	static void Raise(Action<BillingResult> handlers, BillingResult result)
	{
		if (handlers != null)
			handlers(result);
	}

	public void loadStore()
	{
		EngineHost.NextFrame(delegate
		{
			_isConnected = true;
			Raise(ActionBillingSetupFinished, new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "Setup successful", null));
		});
	}

	public void retrieveProducDetails()
	{
		EngineHost.NextFrame(delegate
		{
			Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "Inventory loaded", null));
		});
	}

	public void purchase(string SKU)
	{
		EngineHost.NextFrame(delegate
		{
			GooglePurchaseTemplate owned = inventory.Find(SKU);
			BillingResult result;
			if (owned != null)
			{
				Console.WriteLine("[phone] purchase " + SKU + ": item already owned");
				result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED, "Item already owned", owned);
			}
			else if (NextPurchaseSucceeds)
			{
				NextPurchaseSucceeds = false;
				GooglePurchaseTemplate bought = new GooglePurchaseTemplate();
				bought.SKU = SKU;
				inventory.purchases.Add(bought);
				Console.WriteLine("[phone] purchase " + SKU + ": paid");
				result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "Purchase successful", bought);
			}
			else
			{
				GooglePurchaseTemplate cancelled = new GooglePurchaseTemplate();
				cancelled.SKU = SKU;
				Console.WriteLine("[phone] purchase " + SKU + ": cancelled");
				result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_USER_CANCELED, "User cancelled", cancelled);
			}
			Raise(ActionProductPurchased, result);
		});
	}

	public void consume(string SKU)
	{
		EngineHost.NextFrame(delegate
		{
			GooglePurchaseTemplate owned = inventory.Find(SKU);
			BillingResult result;
			if (owned != null)
			{
				inventory.purchases.Remove(owned);
				result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_OK, "Consumed", owned);
			}
			else
			{
				GooglePurchaseTemplate missing = new GooglePurchaseTemplate();
				missing.SKU = SKU;
				result = new BillingResult(BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned", missing);
			}
			Raise(ActionProductConsumed, result);
		});
	}
}

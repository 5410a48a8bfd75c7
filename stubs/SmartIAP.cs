// Stand-in for the SmartIAP billing plug-in: the store answers unpaid. Nothing here completes a
// purchase; the events are plain delegates that only the store would raise, and here only a
// test's own call raises them.
using System;

public enum SmartIAPStoreType { Unknown, GooglePlay, Amazon, AppStore }

public class SmartIAPReceipt
{
	public string sku, orderId, purchaseToken, packageName, originalJson, developerPayload, data;
	public long purchaseTime;
	public int purchaseState;
}

public class SmartIAP
{
	private static SmartIAP instance = new SmartIAP();
	public static SmartIAP Instance() { return instance; }
}

public static class SmartIAPAgent
{
	public static Action<bool, string> OnBillingSupported, OnSubscriptionSupported;
	public static Action OnItemDataReady, OnCompletedTransactionsRestored;
	public static Action<string> OnItemDataFailed, OnOwnedItemReported, OnPurchaseCancelled, OnItemAlreadyOwned;
	public static Action<string> OnPurchaseCancelledByStore, OnReceiptPosted, OnFailedToPostReceipt, OnCompletedTransactionsFailedToRestore;
	public static Action<string, string> OnPurchaseFailed;
	public static Action<SmartIAPReceipt> OnPurchaseCompleted;
	public static Action<SmartIAPStoreType> OnStoreDetected;
}

/*
 * Keeps a single persistent listener for SmartIAPAgent's static store events and applies purchase
 * results to the game. Awake lets the first instance survive scene loads and destroys any later
 * copy, then calls SmartIAP.Instance. OnEnable and OnDisable attach and detach the same set of
 * handlers. Most handlers only log when _debug is true; OnOwnedItemReported and
 * OnPurchaseCompleted also act on the sku, either adding diamonds through GameManager and
 * refreshing MenuGUI, or calling GameManager.RemoveAds.
 */
using UnityEngine;

public class SmartIAPListener : MonoBehaviour {

	// Enable/Disable Debugging
	public bool _debug = true;

	/// <summary>
	/// Shared by all instances and never reset to false, so once the first listener has run Awake,
	/// any later one is destroyed, even if the first has since been destroyed.
	/// </summary>
	private static bool _instanceFound = false;

	void Awake() {
		// Keep this game object active even if the scene gets changed.
		if ( _instanceFound ) {
			// The return skips DontDestroyOnLoad and the singleton call for the duplicate; Destroy
			// itself takes effect at the end of the frame.
			Destroy ( gameObject );
			return;
		}
		
		_instanceFound = true;
		// Passing the component keeps its whole game object, and that object's hierarchy, across
		// scene loads.
		DontDestroyOnLoad ( this );
		
		// Instantiate the SmartIAP.cs singleton.
		SmartIAP.Instance ();
	}
	
	void OnEnable() {
		// Static events: each += holds a delegate bound to this instance until the matching -= in
		// OnDisable, so both lists must name the same handlers.
		SmartIAPAgent.OnBillingSupported += OnBillingSupported;
		SmartIAPAgent.OnSubscriptionSupported += OnSubscriptionSupported;
		SmartIAPAgent.OnItemDataReady += OnItemDataReady;
		SmartIAPAgent.OnItemDataFailed += OnItemDataFailed;
		SmartIAPAgent.OnOwnedItemReported += OnOwnedItemReported;
		SmartIAPAgent.OnPurchaseCompleted += OnPurchaseCompleted;
		SmartIAPAgent.OnPurchaseFailed += OnPurchaseFailed;
		SmartIAPAgent.OnPurchaseCancelled += OnPurchaseCancelled;
		SmartIAPAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
		SmartIAPAgent.OnPurchaseCancelledByStore += OnPurchaseCancelledByStore;
		
		// Receipt Posting Events
		SmartIAPAgent.OnReceiptPosted += OnReceiptPosted;
		SmartIAPAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;
		
		// Store Detected Events
		SmartIAPAgent.OnStoreDetected += OnStoreDetected;
		
		// Restored event handlers
		SmartIAPAgent.OnCompletedTransactionsRestored += OnCompletedTransactionsRestored;
		SmartIAPAgent.OnCompletedTransactionsFailedToRestore += OnCompletedTransactionsFailedToRestore;
	}
	
	
	void OnDisable() {
		SmartIAPAgent.OnBillingSupported -= OnBillingSupported;
		SmartIAPAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
		SmartIAPAgent.OnItemDataReady -= OnItemDataReady;
		SmartIAPAgent.OnItemDataFailed -= OnItemDataFailed;
		SmartIAPAgent.OnOwnedItemReported -= OnOwnedItemReported;
		SmartIAPAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
		SmartIAPAgent.OnPurchaseFailed -= OnPurchaseFailed;
		SmartIAPAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
		SmartIAPAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
		SmartIAPAgent.OnPurchaseCancelledByStore -= OnPurchaseCancelledByStore;
		
		// Receipt Posting Events
		SmartIAPAgent.OnReceiptPosted -= OnReceiptPosted;
		SmartIAPAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
		
		// Store Detected Events
		SmartIAPAgent.OnStoreDetected -= OnStoreDetected;
		
		// Restored event handlers
		SmartIAPAgent.OnCompletedTransactionsRestored -= OnCompletedTransactionsRestored;
		SmartIAPAgent.OnCompletedTransactionsFailedToRestore -= OnCompletedTransactionsFailedToRestore;
	}
	
	void OnBillingSupported(bool supported , string response) {
		// Each handler's logging is gated by _debug; with it false, only OnOwnedItemReported and
		// OnPurchaseCompleted still do anything.
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnBillingSupported: supported -> " + supported + ", response -> " + response );
		}
	}
	void OnSubscriptionSupported(bool supported , string response) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnSubscriptionSupported: supported -> " + supported + ", response -> " + response );
		}
	}
	void OnStoreDetected(SmartIAPStoreType store) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnStoreDetected Fired. Detected Store -> " + store );
		}
	}
	void OnItemDataReady() {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnItemDataReady() Fired.");
		}
	}
	void OnItemDataFailed(string err) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnItemDataFailed Fired. Err -> " + err );
		}
	}
	void OnOwnedItemReported(string sku) {
		if ( _debug ) {
			Debug.Log(GetType().ToString() + " - OnOwnedItemReported(" + sku  + ") Fired.");
		}
		
		// Only ad_removal is acted on here, so a reported owned item re-applies ad removal as a
		// completed purchase does, while the diamond skus grant nothing when reported as owned.
		if ( sku == "ad_removal") {
			GameManager.Instance().RemoveAds();
		}
		
	}
	/// <summary>
	/// The receipt must not be null, since the switch always reads receipt.sku, and the log reads
	/// its other fields when _debug is true.
	/// </summary>
	void OnPurchaseCompleted(SmartIAPReceipt receipt) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnPurchaseCompleted Fired.\n{\n  " + "sku -> " + receipt.sku + 
				", \n  purchaseTime -> " + receipt.purchaseTime + 
				", \n  orderId -> " + receipt.orderId + 
				", \n  purchaseToken -> " + receipt.purchaseToken + 
				", \n  purchaseState -> " + receipt.purchaseState +
				", \n  packageName -> " + receipt.packageName +
				", \n  originalJson -> " + receipt.originalJson +
				", \n  developerPayload -> " + receipt.developerPayload +
				", \n  data -> " + receipt.data + "\n}\n");
		}
		
		// Start extra functions after purchase completed.
		switch (receipt.sku) {
			// Each diamond case adds its amount to the GameManager field before SetDiamonds is
			// called on GameManager and then on MenuGUI; e.g. 200 diamonds plus diam_new_140 gives
			// 340.
			case "diam_new_50":
				GameManager.Instance().diamonds = GameManager.Instance().diamonds + 50;
				GameManager.Instance().SetDiamonds();
				MenuGUI.Instance().SetDiamonds();
				break;
			case "diam_new_140":
				GameManager.Instance().diamonds = GameManager.Instance().diamonds + 140;
				GameManager.Instance().SetDiamonds();
				MenuGUI.Instance().SetDiamonds();
				break;
			case "diam_new_310":
				GameManager.Instance().diamonds = GameManager.Instance().diamonds + 310;
				GameManager.Instance().SetDiamonds();
				MenuGUI.Instance().SetDiamonds();
				break;
			case "diam_new_680":
				GameManager.Instance().diamonds = GameManager.Instance().diamonds + 680;
				GameManager.Instance().SetDiamonds();
				MenuGUI.Instance().SetDiamonds();
				break;
			case "diam_new_1100":
				GameManager.Instance().diamonds = GameManager.Instance().diamonds + 1100;
				GameManager.Instance().SetDiamonds();
				MenuGUI.Instance().SetDiamonds();
				break;
			// ad_removal calls the same RemoveAds as OnOwnedItemReported; any sku not listed, a
			// null one included, matches no case and is only logged.
			case "ad_removal":
				GameManager.Instance().RemoveAds();
				break;
		}
		
	}
	/// <summary>
	/// The failure, cancel, already-owned, receipt and restore handlers from here on only log; none
	/// of them alters diamonds or ads.
	/// </summary>
	void OnPurchaseFailed(string sku , string err) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err );
		}
	}
	void OnPurchaseCancelled(string sku) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnPurchaseCancelled Fired. sku -> " + sku );
		}
	}
	
	/// <summary>
	/// Unlike OnOwnedItemReported, this handler does not call RemoveAds, even for ad_removal.
	/// </summary>
	void OnItemAlreadyOwned(string sku) {
		if ( _debug ) {
			Debug.Log(GetType().ToString() + " - OnItemAlreadyOwned(" + sku  + ") Fired.");
		}
	}
	
	void OnPurchaseCancelledByStore(string sku) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnPurchaseCancelledByStore: sku -> " + sku );
		}
	}
	
	void OnReceiptPosted(string response) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnReceiptPosted Fired. Server Response: " + response );
		}
	}
	
	void OnFailedToPostReceipt(string err) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnFailedToPostReceipt Fired. Err: " + err );
		}
	}
	
	/// <summary>
	/// Restoration success takes no arguments, and the handler grants nothing itself.
	/// </summary>
	void OnCompletedTransactionsRestored() {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnCompletedTransactionsRestored() Fired.");
		}
	}
	void OnCompletedTransactionsFailedToRestore(string err) {
		if ( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnCompletedTransactionsFailedToRestore Fired. err -> " + err );
		}
	}
}

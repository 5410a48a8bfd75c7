/*
 * Logs ad lifecycle callbacks for three ad kinds (more-apps, interstitial and rewarded video),
 * which ChartboostAdAgent raises as static events. Awake hands the shared static flag and this
 * game object to ChartboostAdAgent.RetainGameObject, then calls ChartboostAd.Instance. OnEnable
 * attaches one private handler to each agent event and OnDisable detaches the same set, so the
 * handlers are live only while the component is enabled. Every handler only writes a Debug.Log
 * line, and only when the debug field is true; none of them changes game state.
 */
using UnityEngine;

public class ChartboostAdListener : MonoBehaviour {

	// Enable/Disable Debugging
	public bool debug = true;
	
	/// <summary>
	/// Static, so one value is shared by every ChartboostAdListener and outlives scene changes; it
	/// is passed by reference so that RetainGameObject can both read and set it.
	/// </summary>
	private static bool _instanceFound = false;
	
	void Awake() {
		// Passing the field with ref lets the callee update the one shared flag rather than a
		// copy, so later listeners see the change.
		ChartboostAdAgent.RetainGameObject ( ref _instanceFound , this.gameObject );
		
		//instantiate ChartboostAd.cs singleton
		ChartboostAd.Instance ();
	}
	
	/// <summary>
	/// The agent events are reached through the type name, so they are static; each += stores a
	/// delegate bound to this instance, which keeps the instance reachable and callable until the
	/// matching -= in OnDisable.
	/// </summary>
	void OnEnable() {
		//Ad Support - More Apps
		ChartboostAdAgent.OnReceiveAdMoreApps += OnReceiveAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps += OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps += OnDismissScreenMoreApps;
		
		//Ad Support - Interstitial
		ChartboostAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		ChartboostAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		
		//Ad Support - Ad Clicked Events
		ChartboostAdAgent.OnAdMoreAppsClicked += OnAdMoreAppsClicked;
		ChartboostAdAgent.OnAdInterstitialClicked += OnAdInterstitialClicked;
		
		//Ad Support - Rewarded Video
		ChartboostAdAgent.OnReceiveAdRewardedVideo += OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo += OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo += OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo += OnDismissScreenRewardedVideo;
		// Each handler's parameter list must match its event's delegate type: completion carries
		// an int reward, and the failure events carry an error string.
		ChartboostAdAgent.OnAdRewardedVideoCompleted += OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked += OnAdRewardedVideoClicked;
	}
	
	
	/// <summary>
	/// Must remove exactly the handlers added in OnEnable; one left out stays on the static event
	/// and keeps firing on this component while it is disabled. Removing a delegate that is not
	/// attached does nothing.
	/// </summary>
	void OnDisable() {
		//Ad Support - More Apps
		ChartboostAdAgent.OnReceiveAdMoreApps -= OnReceiveAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps -= OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps -= OnDismissScreenMoreApps;
		
		//Ad Support - Interstitial
		ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		ChartboostAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		
		//Ad Support - Ad Clicked Events
		ChartboostAdAgent.OnAdMoreAppsClicked -= OnAdMoreAppsClicked;
		ChartboostAdAgent.OnAdInterstitialClicked -= OnAdInterstitialClicked;
		
		//Ad Support - Rewarded Video
		ChartboostAdAgent.OnReceiveAdRewardedVideo -= OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo -= OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo -= OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo -= OnDismissScreenRewardedVideo;
		ChartboostAdAgent.OnAdRewardedVideoCompleted -= OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked -= OnAdRewardedVideoClicked;
	}
	
	// Ad Support - More Apps
	void OnReceiveAdMoreApps(string location) {
		// Each handler does nothing unless debug is true; GetType() gives the runtime type, so a
		// subclass would log its own name as the prefix.
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnReceiveAdMoreApps() Fired. Location: " + location);
		}
	}
	
	void OnFailedToReceiveAdMoreApps(string location , string err) {
		if ( debug ) {
			// The location and error are concatenated as given; a null string adds nothing to the
			// message rather than throwing.
			Debug.Log ( GetType().ToString() + " - OnFailedToReceiveAdMoreApps() Fired. Location: " + location + ", Error: " + err);
		}
	}
	
	void OnPresentScreenMoreApps(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnPresentScreenMoreApps() Fired. Location: " + location);
		}
	}
	
	// indicates receiver will now return to main screen
	void OnDismissScreenMoreApps(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnDismissScreenMoreApps() Fired. Location: " + location);
		}
	}
	
	// Ad Support - Interstitial
	void OnReceiveAdInterstitial(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnReceiveAdInterstitial() Fired. Location: " + location);
		}
	}
	
	void OnFailedToReceiveAdInterstitial(string location , string err) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err);
		}
	}
	
	void OnPresentScreenInterstitial(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnPresentScreenInterstitial() Fired. Location: " + location);
		}
	}
	
	// indicates receiver will now return to main screen
	void OnDismissScreenInterstitial(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnDismissScreenInterstitial() Fired. Location: " + location);
		}
	}
	
	// Ad Support - Ad Clicked Events
	void OnAdMoreAppsClicked(string location) {
		// The more-apps and interstitial click handlers belong to OnEnable's click group, while
		// the rewarded-video click is wired with the other rewarded-video events.
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnAdMoreAppsClicked() Fired. Location: " + location);
		}
	}
	
	void OnAdInterstitialClicked(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnAdInterstitialClicked() Fired. Location: " + location);
		}
	}
	
	// Ad Support - Rewarded Video
	void OnReceiveAdRewardedVideo(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnReceiveAdRewardedVideo() Fired. Location: " + location);
		}
	}
	
	void OnFailedToReceiveAdRewardedVideo(string location , string err) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnFailedToReceiveAdRewardedVideo() Fired. Location: " + location + ", Error: " + err);
		}
	}
	
	void OnPresentScreenRewardedVideo(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnPresentScreenRewardedVideo() Fired. Location: " + location);
		}
	}
	
	// indicates receiver will now return to main screen
	void OnDismissScreenRewardedVideo(string location) {
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnDismissScreenRewardedVideo() Fired. Location: " + location);
		}
	}
	
	// Indicates that the video has completed
	void OnAdRewardedVideoCompleted(string location , int reward) {
		if ( debug ) {
			// The int reward is converted to text by the concatenation, e.g. location "Home" with
			// reward 10 ends the message with ", reward: 10".
			Debug.Log ( GetType().ToString() + " - OnAdRewardedVideoCompleted() Fired. Location: " + location + ", reward: " + reward);
		}
	}

	// Ad Support - Ad Clicked Events
	void OnAdRewardedVideoClicked(string location) {
		// Like every handler in this class it only logs, so it has no effect on play when debug is
		// false.
		if ( debug ) {
			Debug.Log ( GetType().ToString() + " - OnAdRewardedVideoClicked() Fired. Location: " + location);
		}
	}
}

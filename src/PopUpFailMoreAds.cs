/*
 * A fail popup that grants extra bubbles for a rewarded video. It listens to the ad agent's result
 * event only while enabled. A successful result calls Again, which restores 10 bubbles and resumes
 * play at no diamond cost.
 */
using UnityEngine;

public class PopUpFailMoreAds : MonoBehaviour {
	
	public static PopUpFailMoreAds _instance = null;
	public GameObject boy;
	public GameObject girl;
	
	/************************************/
	
	public static PopUpFailMoreAds Instance() {
		return _instance;	
	}
	
	void OnEnable() {
		// Pairs with the unsubscribe in OnDisable, so a hidden popup never reacts to a video
		// result.
		AdColonyAdAgent.OnV4VCResult += OnV4VCResult;
		if (GameManager.Instance().characterNumber == 1) {
			boy.SetActive(true);
			girl.SetActive(false);
		}
		
		if (GameManager.Instance().characterNumber == 2) {
			boy.SetActive(false);
			girl.SetActive(true);
		}
	}
	
	public void WatchMovie() {
		AdColonyAdAgent.Instance().ShowV4VC();	
	}
	
	void OnDisable() {
		AdColonyAdAgent.OnV4VCResult -= OnV4VCResult;
	}
	
	/// <summary>
	/// The rewarded video's result: a finished video grants Again.
	/// </summary>
	void OnV4VCResult(bool pSuccess, string pName, int pAmount) {
		if (pSuccess) Again();
	}
	
	public void Next() {
		LevelManager.Instance().ShutDownAll();
		CameraFade.LoadLevel(2, 0.25f, 0.25f, Color.white);
	}
	
	public void Again() {
		LevelManager.Instance().bubblesLeft = 10;
		LevelManager.Instance().levelState = LevelState.PLAY;
		PopUpManager.Instance().SetPopUp(PopUpState.NONE);
		// Clearing moreAvailable withdraws the extra-bubble offer after it is granted.
		LevelManager.Instance().moreAvailable = false;
	}
	
	void Awake () {
		_instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

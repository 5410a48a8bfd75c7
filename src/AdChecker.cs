/*
 * When a scene wakes after a game, past level 4 and with ads on, counts the round and shows either
 * a rewarded-style video or an interstitial ad.
 */
using UnityEngine;

public class AdChecker : MonoBehaviour {
	// Use this for initialization
	void Awake () {

		if(GameManager.Instance().returnFromGame && GameManager.Instance().currentLevel > 4 && GameManager.Instance().useAds)
		{
			GameManager.Instance().levelPlayed++;

			// levelPlayed is raised first, so a count of 10, 20 and so on picks the video.
			if(GameManager.Instance().levelPlayed % 10 == 0)
			{
				if(AdColonyAdAgent.Instance().normalVideoAvailable)
				{
					AdColonyAdAgent.Instance().ShowVideoNormal();
				}
				else
				{
					AdmobAd.Instance().LoadInterstitialAd();
				}
			}
			else
			{
				AdmobAd.Instance().LoadInterstitialAd();
			}

			// Clearing the flag keeps a later Awake from counting or showing again until a game
			// sets it.
			GameManager.Instance().returnFromGame = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

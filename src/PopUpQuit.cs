/*
 * A quit-confirmation popup that shows the character matching the character number when enabled.
 * Quit loads scene index 2 with a fade and logs a give-up analytics event carrying the current
 * level.
 */
using UnityEngine;

public class PopUpQuit : MonoBehaviour {

	public GameObject boy;
	public GameObject girl;
	
	void OnEnable() {
		if (GameManager.Instance().characterNumber == 1) {
			boy.SetActive(true);
			girl.SetActive(false);
		}
		
		if (GameManager.Instance().characterNumber == 2) {
			boy.SetActive(false);
			girl.SetActive(true);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Quit() {
		CameraFade.LoadLevel(2, 0.25f, 0.25f, Color.white);
		GoogleAnalyticsV3.getInstance().LogEvent("Game", "Lost", "Give up", GameManager.Instance().currentLevel);	
	}
}

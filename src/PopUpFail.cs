/*
 * A fail popup that shows boy or girl by character number (1 or 2) each time it is enabled. Next
 * shuts the level down and loads scene index 2 with a quarter-second fade.
 */
using UnityEngine;

public class PopUpFail : MonoBehaviour {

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
	
	public void Next() {
		LevelManager.Instance().ShutDownAll();
		CameraFade.LoadLevel(2, 0.25f, 0.25f, Color.white);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * A fail popup that sells extra bubbles for diamonds. Each time it is enabled it shows the current
 * diamond count and the matching character. Next leaves the level, and Again buys more bubbles.
 */
using UnityEngine;

public class PopUpFailMore : MonoBehaviour {

	public static PopUpFailMore _instance = null;
	public GameObject boy;
	public GameObject girl;
	
	public tk2dTextMesh diamonds;
	
	/************************************/
	
	public static PopUpFailMore Instance() {
		return _instance;	
	}
	
	void OnEnable() {
		diamonds.text = GameManager.Instance().diamonds + "";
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
	
	/// <summary>
	/// Takes 10 diamonds and stores the new total through SetDiamonds, then sets bubblesLeft to 10,
	/// returns to PLAY and closes popups. Clearing moreAvailable withdraws the offer.
	/// </summary>
	public void Again() {
		GameManager.Instance().diamonds -= 10;
		GameManager.Instance().SetDiamonds();
		LevelManager.Instance().bubblesLeft = 10;
		LevelManager.Instance().levelState = LevelState.PLAY;
		PopUpManager.Instance().SetPopUp(PopUpState.NONE);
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

using UnityEngine;

public class PopUpPause : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Play state is restored before the pop-up closes, so the shooter accepts input again on the
	/// following frame.
	/// </summary>
	public void Resume() {
		LevelManager.Instance().levelState = LevelState.PLAY;
		PopUpManager.Instance().SetPopUp(PopUpState.NONE);
	}
	
	public void Quit() {
		PopUpManager.Instance().SetPopUp(PopUpState.QUIT);
	}
	
	public void Setting() {
		
	}
	
	public void HelpMe() {
		
	}
}

/*
 * A level-start popup that pages through the current level's info panels before play. currentInfo
 * indexes the level's infos array, whose entries are 1-based panel numbers. SetInfo shows only
 * that panel, writes an "n/total" counter and swaps Next for Start on the last page. Play starts
 * the level and grants boosters on milestone levels.
 */
using UnityEngine;

public class PopUpLevelStart : MonoBehaviour {
	
	public GameObject[] infos;
	
	public GameObject nextButton;
	public GameObject startButton;
	
	public tk2dTextMesh levelText;
	
	private int currentInfo;
	
	public tk2dTextMesh goalText;
	
	/*************************************/
	
	void Awake() {
		levelText.text = "LEVEL " + GameManager.Instance().currentLevel;
	}


	// Use this for initialization
	void Start () {
		// currentInfo starts at 0, so the first page uses the level's first infos entry.
		SetInfo(LevelManager.Instance().currentLevel.infos[currentInfo]);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Play() {
		PopUpManager.Instance().SetPopUp(PopUpState.NONE);
		LevelManager.Instance().levelState = LevelState.PLAY;
		
		// On level 4 the aim guide gets longer through SetTrajectory, and the first booster button
		// is hidden.
		if (GameManager.Instance().currentLevel == 4) {
			GUIManager.Instance().trajectory = true;
			Shooter.Instance().SetTrajectory();
			Shooter.Instance().boosterCreate.Play();
			MasterAudio.PlaySoundAndForget("Sparkles");
			GUIManager.Instance().boosterButtons[0].gameObject.SetActive(false);
		}
		
		if (GameManager.Instance().currentLevel == 10) Shooter.Instance().MakeSpecial(BubbleType.AllColors);
		if (GameManager.Instance().currentLevel == 20) Shooter.Instance().MakeSpecial(BubbleType.Bomb);
		if (GameManager.Instance().currentLevel == 30) Shooter.Instance().MakeSpecial(BubbleType.AtomBomb);
		if (GameManager.Instance().currentLevel == 40) Shooter.Instance().MakeSpecial(BubbleType.LineBomb);
		if (GameManager.Instance().currentLevel == 50) Shooter.Instance().MakeSpecial(BubbleType.EatColors);
	}
	
	private void SetInfo (int pNumber) {
		// Entries are 1-based: a value of 1 shows infos[0].
		pNumber--;
		for (int n = 0; n < infos.Length; n++) {
			infos[n].gameObject.SetActive(false);	
		}
		
		infos[pNumber].gameObject.SetActive(true);
		
		// With 3 infos, currentInfo 2 is the last page, so Start replaces Next.
		if (currentInfo >= LevelManager.Instance().currentLevel.infos.Length-1) {
			startButton.SetActive(true);
			nextButton.SetActive(false);
		} else {
			startButton.SetActive(false);
			nextButton.SetActive(true);
		}
		
		goalText.text = (currentInfo + 1) + "/" + LevelManager.Instance().currentLevel.infos.Length;
	}
	
	
	public void Next() {
		// The pre-increment advances the page before its entry is read.
		SetInfo(LevelManager.Instance().currentLevel.infos[++currentInfo]);
	}
}

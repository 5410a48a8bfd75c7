/*
 * A singleton marker sprite that hides itself at start unless the current level's data is flagged
 * moving. On such levels a looping half-second ping-pong tween fades its alpha between 0 and 1
 * through UpdateAnimation.
 */
using UnityEngine;

public class Limit : MonoBehaviour {

	public static Limit _instance;
	
	public tk2dTiledSprite limit;
	
	/********************************/
	
	public static Limit Instance() {
		return _instance;
	}
	
	void Awake () {
		// Set in Awake so that Instance() already returns this object when other scripts run their
		// Start.
		_instance = this;
	}
	
	// Use this for initialization
	void Start () {
		if (!LevelManager.Instance().currentLevel.moving) {
			gameObject.SetActive(false);
		} else {
			LeanTween.value(gameObject, UpdateAnimation, 0, 1, 0.5f).setLoopType(LeanTweenType.pingPong).setEase(LeanTweenType.easeInOutSine);
		}
	}
	
	private void UpdateAnimation(float p) {
		Color c = limit.color;
		c.a = p;
		limit.color = c;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Spins its object in an endless eased -360 degree turn about forward every 2 s, clamp-looped,
 * once MakeAnimation is called. Awake stores the static instance so other scripts can start the
 * spin.
 */
using UnityEngine;

public class SwapNotification : MonoBehaviour 
{
	public static SwapNotification _instance;
	public tk2dSprite arrow;
	private Color spriteColor;
	public static SwapNotification Instance()
	{
		return _instance;
	}
	
	void Awake()
	{
		_instance = this;
	}

	public void MakeAnimation()
	{
		LeanTween.rotateAround(gameObject, Vector3.forward, -360, 2).setEase(LeanTweenType.easeInOutSine).setLoopClamp();
	}

	void SetScale(Vector3 pScale)
	{
		arrow.scale = pScale;
	}

	void SetAlpha(float pAlpha)
	{
		spriteColor = arrow.color;
		spriteColor.a = pAlpha;
		arrow.color = spriteColor;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

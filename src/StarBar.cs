/*
 * Drives a fill bar with three star icons. UpdateStars clamps a score to 0..1, stores it as the
 * target and turns on icons past 0.3, 0.6 and 0.9; each frame Update eases the shown fill toward
 * the target and moves the clipped sprite's rect. Each icon fades in and springs to scale 0.75 the
 * first time it turns on, and the static instance set in Awake lets other scripts reach the bar.
 */
using UnityEngine;

public class StarBar : MonoBehaviour 
{
	/// <summary>
	/// Holds the last StarBar whose Awake ran; it is null before that.
	/// </summary>
	public static StarBar _instance;
	public tk2dClippedSprite stars;

    public tk2dSprite star1;
    public tk2dSprite star2;
    public tk2dSprite star3;

	public float shouldPercent;
	/// <summary>
	/// Starts at 0, so the bar always fills up from empty.
	/// </summary>
	private float currentPercent;

    private float size = 0.75f;

	public static StarBar Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start () 
	{
        // UpdateStars calls have to come after Start, or these lines hide icons they have already
        // turned on.
        star1.gameObject.SetActive(false);
        star2.gameObject.SetActive(false);
        star3.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Lerp closes a share of the gap each frame: at 60 fps the factor is about 0.083, so a
		// target of 1 from 0 shows about 0.083 after one frame.
		currentPercent = Mathf.Lerp(currentPercent, shouldPercent, Time.smoothDeltaTime * 5);
		SetStar(currentPercent);
	}

	public void UpdateStars(float pPercent)
	{
		pPercent = Mathf.Clamp(pPercent, 0 , 1);
		shouldPercent = pPercent;

        // The thresholds are strict: 0.95 lights all three icons, 0.9 exactly lights two, and 0.45
        // lights one.
        if (pPercent > 0.9f)
        {
            // The activeSelf check starts the tweens only when an icon first turns on, so repeated
            // calls above the threshold don't restart them.
            if (!star3.gameObject.activeSelf)
            {
                star3.gameObject.SetActive(true);
                LeanTween.value(gameObject, SetAlphaStar3, 0, 1, 0.2f).setEase(LeanTweenType.easeOutSine);
                LeanTween.value(gameObject, SetScaleStar3, Vector3.zero, Vector3.one * size, 0.5f).setEase(LeanTweenType.easeSpring);
            }

            if (!star2.gameObject.activeSelf)
            {
                star2.gameObject.SetActive(true);
                LeanTween.value(gameObject, SetAlphaStar2, 0, 1, 0.2f).setEase(LeanTweenType.easeOutSine);
                LeanTween.value(gameObject, SetScaleStar2, Vector3.zero, Vector3.one * size, 0.5f).setEase(LeanTweenType.easeSpring);
            }
            if (!star1.gameObject.activeSelf)
            {
                star1.gameObject.SetActive(true);
                LeanTween.value(gameObject, SetAlphaStar1, 0, 1, 0.2f).setEase(LeanTweenType.easeOutSine);
                LeanTween.value(gameObject, SetScaleStar1, Vector3.zero, Vector3.one * size, 0.5f).setEase(LeanTweenType.easeSpring);
            }

            return;
        }

        if (pPercent > 0.6f)
        {
            // Falling below a threshold hides the higher icons at once, with no animation.
            star3.gameObject.SetActive(false);

            if (!star2.gameObject.activeSelf)
            {
                star2.gameObject.SetActive(true);
                LeanTween.value(gameObject, SetAlphaStar2, 0, 1, 0.2f).setEase(LeanTweenType.easeOutSine);
                LeanTween.value(gameObject, SetScaleStar2, Vector3.zero, Vector3.one * size, 0.5f).setEase(LeanTweenType.easeSpring);
            }
            if (!star1.gameObject.activeSelf)
            {
                star1.gameObject.SetActive(true);
                LeanTween.value(gameObject, SetAlphaStar1, 0, 1, 0.2f).setEase(LeanTweenType.easeOutSine);
                LeanTween.value(gameObject, SetScaleStar1, Vector3.zero, Vector3.one * size, 0.5f).setEase(LeanTweenType.easeSpring);
            }

            return;
        }

        // A score of 0.3 or less matches no branch and leaves every icon as it was.
        if (pPercent > 0.3f)
        {
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);

            if (!star1.gameObject.activeSelf)
            {
                star1.gameObject.SetActive(true);
                LeanTween.value(gameObject, SetAlphaStar1, 0, 1, 0.2f).setEase(LeanTweenType.easeOutSine);
                LeanTween.value(gameObject, SetScaleStar1, Vector3.zero, Vector3.one * size, 0.5f).setEase(LeanTweenType.easeSpring);
            }

            return;
        }
	}

    void SetScaleStar1(Vector3 pScale)
    {
        star1.scale = pScale;
    }

    void SetAlphaStar1(float pAlpha)
    {
        var spriteColor = star1.color;
        spriteColor.a = pAlpha;
        star1.color = spriteColor;
    }

    void SetScaleStar2(Vector3 pScale)
    {
        star2.scale = pScale;
    }

    void SetAlphaStar2(float pAlpha)
    {
        var spriteColor = star2.color;
        spriteColor.a = pAlpha;
        star2.color = spriteColor;
    }

    void SetScaleStar3(Vector3 pScale)
    {
        star3.scale = pScale;
    }

    void SetAlphaStar3(float pAlpha)
    {
        var spriteColor = star3.color;
        spriteColor.a = pAlpha;
        star3.color = spriteColor;
    }

	/// <summary>
	/// The clip rect's x goes from -1 when empty to 0 when full; 0.4 gives -0.6, and its other
	/// fields are kept.
	/// </summary>
	void SetStar(float pScale)
	{
		var clipRect = stars.ClipRect;
		clipRect.x = -1 + pScale;

		stars.ClipRect = clipRect;
	}
}

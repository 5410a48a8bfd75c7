/*
 * Plays one star's entrance: after its own delay plus PopUpManager's shared time, the sprite fades
 * in over 0.25 s, shrinks from scale 5 to its resting x scale over 1 s with an overshoot ease, and
 * a sound plays at the same moment.
 */
using UnityEngine;

public class StarAnimation : MonoBehaviour {
    private tk2dSprite star;
    public float delay;

	// Use this for initialization
	void Awake () {
        star = GetComponent<tk2dSprite>();
	}

    public void MakeAnimation()
    {
        // The resting size is read before any tween changes it and becomes the end value of the
        // scale tween.
        Vector3 scale = star.scale;

        // Alpha drops to 0 at once, so the star stays invisible during the delay.
        SetAlpha(0);
        LeanTween.value(gameObject, SetAlpha, 0, 1, 0.25f).setEase(LeanTweenType.easeInSine).setDelay(delay + PopUpManager.Instance().time);
        LeanTween.value(gameObject, SetScale, 5, scale.x, 1f).setEase(LeanTweenType.easeOutBack).setDelay(delay + PopUpManager.Instance().time);
        LeanTween.delayedCall(delay + PopUpManager.Instance().time, Sound);
    }

    private void Sound()
    {
        MasterAudio.PlaySoundAndForget("StarNew");
    }

    private void SetScale(float p)
    {
        Vector3 scale = star.scale;
        // Only x and y follow the tween; z keeps its value.
        scale.x = p;
        scale.y = p;

        star.scale = scale;
    }

    private void SetAlpha(float p)
    {
        Color spriteColor = star.color;
        spriteColor.a = p;
        star.color = spriteColor;
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

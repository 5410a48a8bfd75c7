using UnityEngine;

/// <summary>
/// The shown character, which hops toward each shot.
/// </summary>
public class CController : MonoBehaviour
{
	public static CController _instance;
	public float jumpHeight = 0.3f;
	public float jumpTime = 0.15f;
	private Vector3 startPosition;

	public static CController Instance()
	{
		return _instance;
	}

	void Awake()
	{
		startPosition = transform.position;
	}

	void OnEnable()
	{
		_instance = this;
	}

	/// <summary>
	/// Hops up and along pDirection, then back to where it stood.
	/// </summary>
	public void MakeJump(Vector3 pDirection)
	{
		LeanTween.cancel(gameObject);
		transform.position = startPosition;
		LeanTween.move(gameObject, startPosition + (pDirection + Vector3.up) * jumpHeight, jumpTime).setEase(LeanTweenType.easeOutSine).setOnComplete(Land);
	}

	private void Land()
	{
		LeanTween.move(gameObject, startPosition, jumpTime).setEase(LeanTweenType.easeInSine);
	}
}

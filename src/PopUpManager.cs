using UnityEngine;

/// <summary>
/// Shows one pop-up at a time. The level scene opens on the level-start pop-up.
/// </summary>
public class PopUpManager : MonoBehaviour
{
	public static PopUpManager _instance;
	/// <summary>
	/// One pop-up per PopUpState after NONE, in the enum's order.
	/// </summary>
	public GameObject[] popUps;
	public PopUpState currentPopUpState = PopUpState.NONE;
	/// <summary>
	/// Seconds a pop-up takes to open; StarAnimation waits them before its stars come in.
	/// </summary>
	public float time = 0.5f;

	public static PopUpManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		SetPopUp(PopUpState.LEVELSTART);
	}

	/// <summary>
	/// Shows that state's pop-up and hides the rest; NONE hides all.
	/// </summary>
	public void SetPopUp(PopUpState pState)
	{
		currentPopUpState = pState;
		for (int n = 0; n < popUps.Length; n++)
		{
			popUps[n].SetActive(n == (int)pState - 1);
		}
	}
}

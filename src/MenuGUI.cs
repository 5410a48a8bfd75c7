using UnityEngine;

/// <summary>
/// The menu scene's counters.
/// </summary>
public class MenuGUI : MonoBehaviour
{
	public static MenuGUI _instance;
	public tk2dTextMesh diamonds;

	public static MenuGUI Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		SetDiamonds();
	}

	public void SetDiamonds()
	{
		diamonds.text = GameManager.Instance().diamonds + "";
	}
}

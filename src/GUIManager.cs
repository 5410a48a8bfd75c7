using UnityEngine;
using System;

/// <summary>
/// The booster buttons, one per booster id: 0 trajectory, 1 all colours, 2 bomb, 3 atom bomb,
/// 4 line bomb, 5 eat colours. A press spends one of that booster's count.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public static GUIManager _instance;
	[HideInInspector]
	public bool trajectory;
	public GameObject[] boosterButtons;

	public static GUIManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Shows the buttons of those booster ids only.
	/// </summary>
	public void SetBoosters(int[] pBoosters)
	{
		for (int n = 0; n < boosterButtons.Length; n++)
		{
			boosterButtons[n].SetActive(Array.IndexOf(pBoosters, n) >= 0);
		}
	}

	public void BoosterTrajectory()
	{
		UseBooster(GameManager.Instance().boosterTraj, GameManager.Instance().SetBoosterTraj, BubbleType.None);
	}

	public void BoosterAllColors()
	{
		UseBooster(GameManager.Instance().boosterAll, GameManager.Instance().SetBoosterAll, BubbleType.AllColors);
	}

	public void BoosterBomb()
	{
		UseBooster(GameManager.Instance().boosterBomb, GameManager.Instance().SetBoosterBomb, BubbleType.Bomb);
	}

	public void BoosterAtomBomb()
	{
		UseBooster(GameManager.Instance().boosterAtom, GameManager.Instance().SetBoosterAtom, BubbleType.AtomBomb);
	}

	public void BoosterLineBomb()
	{
		UseBooster(GameManager.Instance().boosterLine, GameManager.Instance().SetBoosterLine, BubbleType.LineBomb);
	}

	public void BoosterEatColors()
	{
		UseBooster(GameManager.Instance().boosterPack, GameManager.Instance().SetBoosterPack, BubbleType.EatColors);
	}

	/// <summary>
	/// Spends one of pCount while the shooter is ready, for the special bubble pType or, for None,
	/// the long trajectory. Does nothing at count 0.
	/// </summary>
	private void UseBooster(int pCount, Action<int> pSetCount, BubbleType pType)
	{
		if (pCount <= 0 || Shooter.Instance().shooterState != ShooterState.SHOOT || LevelManager.Instance().levelState != LevelState.PLAY)
			return;

		pSetCount(pCount - 1);
		if (pType == BubbleType.None)
		{
			trajectory = true;
			Shooter.Instance().SetTrajectory();
		}
		else
		{
			Shooter.Instance().MakeSpecial(pType);
		}
	}
}

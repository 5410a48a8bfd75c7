using UnityEngine;

/// <summary>
/// The player's progress. The level map and the character choice set currentLevel and
/// characterNumber; Init loads the rest from PlayerPrefs and the Set calls save it.
/// </summary>
public class GameManager
{
	public static GameManager _instance;
	private const int LEVELS = 100;

	public int currentLevel = 1;
	public int characterNumber = 1;
	public int diamonds;
	public int heart;
	/// <summary>
	/// Best stars per level, 0-based; -1 marks a level never finished.
	/// </summary>
	public int[] levelStars = new int[LEVELS];
	public bool characterMove;
	/// <summary>
	/// Set by a level that was played, so the menu's AdChecker counts the return once.
	/// </summary>
	public bool returnFromGame;
	public bool useAds = true;
	public int levelPlayed;

	public int boosterAll;
	public int boosterAtom;
	public int boosterBomb;
	public int boosterLine;
	public int boosterPack;
	public int boosterTraj;

	public static GameManager Instance()
	{
		if (_instance == null)
			_instance = new GameManager();
		return _instance;
	}

	/// <summary>
	/// A new player starts with ten diamonds and five hearts.
	/// </summary>
	public void Init()
	{
		diamonds = PlayerPrefs.GetInt("diamonds", 10);
		heart = PlayerPrefs.GetInt("heart", 5);
		useAds = PlayerPrefs.GetInt("useAds", 1) == 1;
		for (int n = 0; n < LEVELS; n++)
			levelStars[n] = PlayerPrefs.GetInt("stars" + (n + 1), -1);

		boosterAll = PlayerPrefs.GetInt("boosterAll", 0);
		boosterAtom = PlayerPrefs.GetInt("boosterAtom", 0);
		boosterBomb = PlayerPrefs.GetInt("boosterBomb", 0);
		boosterLine = PlayerPrefs.GetInt("boosterLine", 0);
		boosterPack = PlayerPrefs.GetInt("boosterPack", 0);
		boosterTraj = PlayerPrefs.GetInt("boosterTraj", 0);
	}

	public void SetDiamonds()
	{
		PlayerPrefs.SetInt("diamonds", diamonds);
	}

	public void SetHeart()
	{
		PlayerPrefs.SetInt("heart", heart);
	}

	/// <summary>
	/// pLevel is 1-based.
	/// </summary>
	public int GetLevelStars(int pLevel)
	{
		return levelStars[pLevel - 1];
	}

	/// <summary>
	/// Keeps the best stars of the level, so a weaker replay does not lower them.
	/// </summary>
	public void SetStars(int pLevel, int pStars)
	{
		if (pStars > levelStars[pLevel - 1])
		{
			levelStars[pLevel - 1] = pStars;
			PlayerPrefs.SetInt("stars" + pLevel, pStars);
		}
	}

	public void SetBoosterAll(int pNumber)
	{
		boosterAll = pNumber;
		PlayerPrefs.SetInt("boosterAll", pNumber);
	}

	public void SetBoosterAtom(int pNumber)
	{
		boosterAtom = pNumber;
		PlayerPrefs.SetInt("boosterAtom", pNumber);
	}

	public void SetBoosterBomb(int pNumber)
	{
		boosterBomb = pNumber;
		PlayerPrefs.SetInt("boosterBomb", pNumber);
	}

	public void SetBoosterLine(int pNumber)
	{
		boosterLine = pNumber;
		PlayerPrefs.SetInt("boosterLine", pNumber);
	}

	public void SetBoosterPack(int pNumber)
	{
		boosterPack = pNumber;
		PlayerPrefs.SetInt("boosterPack", pNumber);
	}

	public void SetBoosterTraj(int pNumber)
	{
		boosterTraj = pNumber;
		PlayerPrefs.SetInt("boosterTraj", pNumber);
	}

	public void RemoveAds()
	{
		useAds = false;
		PlayerPrefs.SetInt("useAds", 0);
	}
}

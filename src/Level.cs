/// <summary>
/// A level as LevelLoader reads it and LevelManager.AutoLevel builds it.
/// </summary>
[System.Serializable]
public class Level
{
	public string levelName;
	public LevelType leveltype;
	/// <summary>
	/// The score that fills the star bar.
	/// </summary>
	public int scoreGoal;
	public int colorScheme;
	/// <summary>
	/// A moving grid creeps down at a speed from minSpeed to maxSpeed as the moves run out.
	/// </summary>
	public bool moving;
	public float minSpeed;
	public float maxSpeed;
	/// <summary>
	/// Moves the player has.
	/// </summary>
	public int bubbleNum;
	/// <summary>
	/// BubbleType numbers the shooter hands out first, in order.
	/// </summary>
	public int[] bubbleColors;
	public int[] booster;
	/// <summary>
	/// Info pages of the level-start pop-up, numbered from 1.
	/// </summary>
	public int[] infos;
	public int win;
	public BubbleGrid bubbleGrid;
}

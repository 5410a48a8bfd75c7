/// <summary>
/// START waits for the level-start pop-up's Play; FAIL follows a loss.
/// </summary>
public enum LevelState
{
	START,
	PLAY,
	PAUSE,
	FINISH,
	FAIL
}

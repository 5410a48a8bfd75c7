/// <summary>
/// The pop-up that is open. After NONE, one value per pop-up in the order of PopUpManager.popUps.
/// </summary>
public enum PopUpState
{
	NONE,
	LEVELSTART,
	PAUSE,
	QUIT,
	FINISHED,
	FAIL,
	FAILMORE,
	FAILMOREADS
}

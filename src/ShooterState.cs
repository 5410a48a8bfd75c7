public enum ShooterState
{
	SHOOT,
	WAIT
}

public enum LevelType
{
	Normal
}

/// <summary>
/// One cell of a level's BubbleGrid.
/// </summary>
[System.Serializable]
public class Bubble
{
	public BubbleType bubbleType = BubbleType.None;
}

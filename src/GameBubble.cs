using UnityEngine;

/// <summary>
/// A bubble in the scene: on the grid, in the shooter or in flight.
/// </summary>
public class GameBubble : MonoBehaviour
{
	public BubbleType bubbleType;
}

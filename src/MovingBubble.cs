using UnityEngine;

/// <summary>
/// Flies a shot bubble, bouncing off the shooter's side walls, and hands it to the grid when it
/// touches a bubble or reaches the grid's top.
/// </summary>
public class MovingBubble : MonoBehaviour
{
	public float speed = 15;
	private Vector2 velocity;

	public void SetVelocity(Vector2 pDirection)
	{
		velocity = pDirection * speed;
	}

	void Update()
	{
		float size = GameGrid.Instance().bubbleSize;
		Vector3 position = transform.position + (Vector3)(velocity * Time.deltaTime);

		if ((position.x - size < Shooter.Instance().leftStart.x && velocity.x < 0) ||
			(position.x + size > Shooter.Instance().rightStart.x && velocity.x > 0))
		{
			velocity.x = -velocity.x;
		}
		transform.position = position;

		if (GameGrid.Instance().IsCollidingOthers(position) || position.y >= GameGrid.Instance().transform.position.y - size)
		{
			Destroy(this);
			GameGrid.Instance().AddBubble(GetComponent<GameBubble>());
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's bubbles in hex cells. The transform is the grid's top-left corner, where the
/// shooter's left wall starts, and boundRight its width: a bubble sits one bubbleSize right of and
/// below the Misc.IndexToPosition of its cell, so the walls touch the outer bubbles.
/// </summary>
public class GameGrid : MonoBehaviour
{
	public static GameGrid _instance;
	/// <summary>
	/// A bubble's radius.
	/// </summary>
	public float bubbleSize = 0.5f;
	/// <summary>
	/// Free rows below the level's own, for bubbles that land under its last row.
	/// </summary>
	public int extraRows = 12;
	public int popScore = 10;
	public int fallScore = 20;
	/// <summary>
	/// Seconds the grid takes to slide into place when the level starts.
	/// </summary>
	public float startMovementTime = 1;

	[HideInInspector]
	public Index levelSize;
	[HideInInspector]
	public float boundRight;
	[HideInInspector]
	public int goalNumber;
	[HideInInspector]
	public int bubbleNumber;
	/// <summary>
	/// The bubbles on the grid, indexed [col, row]; null where a cell is free.
	/// </summary>
	[HideInInspector]
	public GameBubble[,] bubbles;

	public static GameGrid Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Makes a bubble for every occupied cell, a RandomColor one in one of the colours, and counts
	/// the bubbles to clear and the toys to free.
	/// </summary>
	public void SetLevel(BubbleGrid pGrid)
	{
		levelSize = new Index(pGrid.rows + extraRows, pGrid.cols);
		boundRight = 2 * bubbleSize * levelSize.col;
		bubbles = new GameBubble[levelSize.col, levelSize.row];
		bubbleNumber = 0;
		goalNumber = 0;

		for (int row = 0; row < pGrid.rows; row++)
		{
			for (int col = 0; col < pGrid.cols; col++)
			{
				Index index = new Index(row, col);
				BubbleType type = pGrid.grid[col, row].bubbleType;
				if (!Misc.IsIndexValid(index) || type == BubbleType.None || type == BubbleType.Missing)
					continue;

				if (type == BubbleType.RandomColor)
					type = (BubbleType)Random.Range((int)BubbleType.Red, (int)BubbleType.Orange + 1);
				if (IsColor(type))
					bubbleNumber++;
				if (IsToy(type))
					goalNumber++;
				Place(MakeNewBubble(type, transform.position), index);
			}
		}
	}

	/// <summary>
	/// Lifts a tall level so that its lowest bubble starts no lower than the middle of the screen;
	/// its upper rows then reach past the top edge.
	/// </summary>
	public void InitPosition()
	{
		float middle = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2)).y;
		float lowest = LowestBubble();
		if (lowest < middle)
			transform.position = transform.position + Vector3.up * (middle - lowest);
	}

	/// <summary>
	/// Slides the grid down into its place from a screen height above.
	/// </summary>
	public void MakeStartMovement()
	{
		Vector3 place = transform.position;
		transform.position = place + Vector3.up * Camera.main.orthographicSize * 2;
		LeanTween.move(gameObject, place, startMovementTime).setEase(LeanTweenType.easeOutSine);
	}

	/// <summary>
	/// The colours on the grid, each once.
	/// </summary>
	public List<BubbleType> GetAllTypes()
	{
		List<BubbleType> types = new List<BubbleType>();
		foreach (GameBubble bubble in bubbles)
		{
			if (bubble != null && IsColor(bubble.bubbleType) && !types.Contains(bubble.bubbleType))
				types.Add(bubble.bubbleType);
		}
		return types;
	}

	public GameBubble MakeNewBubble(BubbleType pType, Vector3 pPosition)
	{
		GameObject bubble = new GameObject("Bubble");
		bubble.transform.position = pPosition;
		GameBubble gameBubble = bubble.AddComponent<GameBubble>();
		gameBubble.bubbleType = pType;
		return gameBubble;
	}

	/// <summary>
	/// Whether a bubble at pPosition touches one on the grid.
	/// </summary>
	public bool IsCollidingOthers(Vector3 pPosition)
	{
		foreach (GameBubble bubble in bubbles)
		{
			if (bubble != null && Vector2.Distance(bubble.transform.position, pPosition) < 2 * bubbleSize)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Takes a bubble that stopped flying: snaps it to the nearest free cell, pops and drops, then
	/// brings the next bubble, and ends a level whose moves ran out. A won level is left to
	/// LevelManager.
	/// </summary>
	public void AddBubble(GameBubble pBubble)
	{
		Vector3 position = pBubble.transform.position - transform.position - new Vector3(bubbleSize, -bubbleSize, 0);
		Index near = Misc.PositionToIndex(position);
		List<Index> cells = new List<Index>();
		cells.Add(near);
		cells.AddRange(Misc.GetNeighbours(near));
		cells.AddRange(Misc.GetNeighboursBig(near));
		Index cell = null;
		foreach (Index index in cells)
		{
			if (IsFree(index) && (cell == null || Vector2.Distance(Misc.IndexToPosition(index), position) < Vector2.Distance(Misc.IndexToPosition(cell), position)))
				cell = index;
		}
		Place(pBubble, cell);

		List<Index> popped = Matches(cell);
		foreach (Index index in popped)
		{
			if (At(index) != null)
				Remove(index, popScore);
		}
		if (popped.Count > 0)
			MasterAudio.PlaySoundAndForget("Pop");
		DropUnheld();

		LevelManager level = LevelManager.Instance();
		StarBar.Instance().UpdateStars((float)level.score / level.currentLevel.scoreGoal);
		if (level.goal == 0)
		{
			level.currentGoal = 0;
			foreach (GameBubble bubble in bubbles)
			{
				if (bubble != null && IsColor(bubble.bubbleType))
					level.currentGoal++;
			}
			if (level.currentGoal <= 0)
				return;
		}
		else if (level.currentGoal == level.goal)
		{
			return;
		}

		Shooter.Instance().NewBubbles();
		if (level.bubblesLeft <= 0)
		{
			if (!level.moreAvailable)
				Lose(PopUpState.FAIL);
			else if (GameManager.Instance().diamonds >= 10)
				Lose(PopUpState.FAILMORE);
			else
				Lose(PopUpState.FAILMOREADS);
		}
	}

	/// <summary>
	/// Pops every bubble left on a won level, then opens the success pop-up with the stars.
	/// </summary>
	public void PopAllBubblesLeft()
	{
		for (int col = 0; col < levelSize.col; col++)
		{
			for (int row = 0; row < levelSize.row; row++)
			{
				if (bubbles[col, row] != null)
					Remove(new Index(row, col), popScore);
			}
		}
		StarBar.Instance().UpdateStars((float)LevelManager.Instance().score / LevelManager.Instance().currentLevel.scoreGoal);
		LevelManager.Instance().LoadLevel();
	}

	/// <summary>
	/// A moving level creeps down while it is played, faster as its moves run out, and is lost when
	/// its lowest bubble reaches the limit line.
	/// </summary>
	void Update()
	{
		Level level = LevelManager.Instance().currentLevel;
		if (!level.moving || LevelManager.Instance().levelState != LevelState.PLAY)
			return;

		float speed = Mathf.Lerp(level.minSpeed, level.maxSpeed, 1 - (float)LevelManager.Instance().bubblesLeft / level.bubbleNum);
		transform.position = transform.position - Vector3.up * speed * Time.deltaTime;
		if (LowestBubble() - bubbleSize <= Limit.Instance().transform.position.y)
			Lose(PopUpState.FAIL);
	}

	/// <summary>
	/// The cells a landed bubble pops: its group of three or more of one colour, or what a special
	/// bubble takes. AllColors matches the colour it touches and EatColors takes every bubble of it.
	/// </summary>
	private List<Index> Matches(Index pIndex)
	{
		GameBubble bubble = bubbles[pIndex.col, pIndex.row];
		List<Index> cells = new List<Index>();
		cells.Add(pIndex);
		BubbleType touched = BubbleType.None;
		foreach (Index near in Misc.GetNeighbours(pIndex))
		{
			if (touched == BubbleType.None && At(near) != null && IsColor(At(near).bubbleType))
				touched = At(near).bubbleType;
		}

		switch (bubble.bubbleType)
		{
			case BubbleType.Bomb:
				cells.AddRange(Misc.GetNeighbours(pIndex));
				break;
			case BubbleType.AtomBomb:
				cells.AddRange(Misc.GetNeighbours(pIndex));
				cells.AddRange(Misc.GetNeighboursBig(pIndex));
				break;
			case BubbleType.LineBomb:
				for (int col = 0; col < levelSize.col; col++)
					cells.Add(new Index(pIndex.row, col));
				break;
			case BubbleType.EatColors:
				for (int col = 0; col < levelSize.col; col++)
				{
					for (int row = 0; row < levelSize.row; row++)
					{
						if (bubbles[col, row] != null && bubbles[col, row].bubbleType == touched)
							cells.Add(new Index(row, col));
					}
				}
				break;
			default:
				if (bubble.bubbleType == BubbleType.AllColors && touched != BubbleType.None)
					bubble.bubbleType = touched;
				cells = Connected(cells, bubble.bubbleType);
				if (cells.Count < 3)
					cells.Clear();
				break;
		}
		return cells;
	}

	/// <summary>
	/// Bubbles no longer hanging from the top row fall.
	/// </summary>
	private void DropUnheld()
	{
		List<Index> top = new List<Index>();
		for (int col = 0; col < levelSize.col; col++)
		{
			if (bubbles[col, 0] != null)
				top.Add(new Index(0, col));
		}
		bool[,] held = new bool[levelSize.col, levelSize.row];
		foreach (Index index in Connected(top, BubbleType.None))
			held[index.col, index.row] = true;

		for (int col = 0; col < levelSize.col; col++)
		{
			for (int row = 0; row < levelSize.row; row++)
			{
				if (bubbles[col, row] != null && !held[col, row])
					Remove(new Index(row, col), fallScore);
			}
		}
	}

	/// <summary>
	/// The bubbles joined to pFrom through neighbours of type pType, or of any type for None.
	/// </summary>
	private List<Index> Connected(List<Index> pFrom, BubbleType pType)
	{
		bool[,] seen = new bool[levelSize.col, levelSize.row];
		List<Index> found = new List<Index>(pFrom);
		foreach (Index index in found)
			seen[index.col, index.row] = true;

		for (int n = 0; n < found.Count; n++)
		{
			foreach (Index near in Misc.GetNeighbours(found[n]))
			{
				GameBubble bubble = At(near);
				if (bubble != null && !seen[near.col, near.row] && (pType == BubbleType.None || bubble.bubbleType == pType))
				{
					seen[near.col, near.row] = true;
					found.Add(near);
				}
			}
		}
		return found;
	}

	/// <summary>
	/// Takes a bubble off the grid for pScore points. A toy that leaves the grid is freed.
	/// </summary>
	private void Remove(Index pIndex, int pScore)
	{
		GameBubble bubble = bubbles[pIndex.col, pIndex.row];
		bubbles[pIndex.col, pIndex.row] = null;
		if (IsToy(bubble.bubbleType))
			LevelManager.Instance().currentGoal++;
		LevelManager.Instance().score += pScore;
		Destroy(bubble.gameObject);
	}

	private void Place(GameBubble pBubble, Index pIndex)
	{
		bubbles[pIndex.col, pIndex.row] = pBubble;
		pBubble.transform.parent = transform;
		pBubble.transform.position = transform.position + Misc.IndexToPosition(pIndex) + new Vector3(bubbleSize, -bubbleSize, 0);
	}

	private void Lose(PopUpState pPopUp)
	{
		LevelManager.Instance().levelState = LevelState.FAIL;
		PopUpManager.Instance().SetPopUp(pPopUp);
	}

	private float LowestBubble()
	{
		float lowest = transform.position.y;
		foreach (GameBubble bubble in bubbles)
		{
			if (bubble != null && bubble.transform.position.y < lowest)
				lowest = bubble.transform.position.y;
		}
		return lowest;
	}

	private GameBubble At(Index pIndex)
	{
		if (!Misc.IsIndexValid(pIndex) || pIndex.row >= levelSize.row)
			return null;
		return bubbles[pIndex.col, pIndex.row];
	}

	private bool IsFree(Index pIndex)
	{
		return Misc.IsIndexValid(pIndex) && pIndex.row < levelSize.row && bubbles[pIndex.col, pIndex.row] == null;
	}

	private static bool IsColor(BubbleType pType)
	{
		return pType >= BubbleType.Red && pType <= BubbleType.Orange;
	}

	private static bool IsToy(BubbleType pType)
	{
		return pType >= BubbleType.One && pType <= BubbleType.Big01;
	}
}

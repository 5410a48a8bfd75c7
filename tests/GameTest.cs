using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new player, seed 0 and a copy of the shipped levels, drives the game
/// through the host as a player would, and reads what the game prints.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Application.dataPath = Path.Combine(Path.GetTempPath(), "bubbles-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"), "Level_*"))
			File.Copy(file, Path.Combine(Application.dataPath, "Resources", Path.GetFileName(file)));
		PlayerPrefs.DeleteAll();
		GameManager._instance = null;
		UnityEngine.Random.InitState(0);
		LeanTween.reset();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(Application.dataPath, true);
	}

	protected static string LevelFile(string pName)
	{
		return Path.Combine(Application.dataPath, "Resources", pName + ".txt");
	}

	/// <summary>
	/// Writes Level_N with these shot colours, moves and grid rows.
	/// </summary>
	protected static void WriteLevel(int pNumber, string pColors, int pMoves, params string[] pRows)
	{
		File.WriteAllText(LevelFile("Level_" + pNumber), "scoreGoal=400\nbubbleNum=" + pMoves + "\nbubbleColors=" + pColors +
			"\nbooster=\ninfos=1\n" + string.Join("\n", pRows));
	}

	protected static void Run(params string[] pCommands)
	{
		foreach (string command in pCommands)
			Host.Command(command);
	}

	/// <summary>
	/// Opens a level with these arguments, presses Play and lets the grid slide into place.
	/// </summary>
	protected static void Play(params string[] pArgs)
	{
		Host.Start(pArgs);
		Run("click PopUpLevelStart.Play", "frames 60");
	}

	/// <summary>
	/// Taps straight above the shooter and lets the shot land and the next bubble come.
	/// </summary>
	protected static void ShootUp()
	{
		Run("touch 320 600", "frames 120");
	}

	protected static BubbleType Cell(int pRow, int pCol)
	{
		GameBubble bubble = GameGrid.Instance().bubbles[pCol, pRow];
		return bubble == null ? BubbleType.None : bubble.bubbleType;
	}

	protected static BubbleType[,] Grid()
	{
		GameBubble[,] bubbles = GameGrid.Instance().bubbles;
		BubbleType[,] types = new BubbleType[bubbles.GetLength(0), bubbles.GetLength(1)];
		for (int col = 0; col < bubbles.GetLength(0); col++)
			for (int row = 0; row < bubbles.GetLength(1); row++)
				types[col, row] = Cell(row, col);
		return types;
	}

	protected static int Count(BubbleType pType)
	{
		int count = 0;
		foreach (BubbleType type in Grid())
			if (type == pType) count++;
		return count;
	}

	protected static GameObject PopUp(PopUpState pState)
	{
		return PopUpManager.Instance().popUps[(int)pState - 1];
	}
}

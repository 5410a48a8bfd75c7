/*
 * Checks how each level mode given to Host.Start picks and builds a level: a map level, a test
 * level with ten of every booster, and levels made by the generator. Generated grids are compared
 * cell by cell through Grid(), first against the PLAYGENERATED replay and the saved next level,
 * then across many seeds against the rule that every bubble below the top row hangs from a filled
 * cell above it.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void GameModePlaysTheLevelTheMapStarts()
	{
		Host.Start(new[] { "level=1" });

		Assert.Equal(BubbleType.Red, Cell(3, 3));
		Assert.Equal(BubbleType.Blue, Cell(4, 3));
		// Twelve moves and 28 bubbles to clear are level 1's starting counts; PlayTests expects 11
		// and 25 after one shot that pops three.
		Assert.Equal(12, LevelManager.Instance().bubblesLeft);
		Assert.Equal(28, LevelManager.Instance().currentGoal);
	}

	[Fact]
	public void TestLevelPlaysItsLevelWithTenOfEveryBooster()
	{
		Host.Start(new[] { "levelMode=TESTLEVEL", "testLevelNumber=2" });

		GameManager game = GameManager.Instance();
		Assert.Equal(2, game.currentLevel);
		Assert.Equal(BubbleType.Big01, Cell(5, 6));
		Assert.Equal(4, LevelManager.Instance().goal);
		Assert.All(new[] { game.boosterAll, game.boosterAtom, game.boosterBomb, game.boosterLine, game.boosterPack, game.boosterTraj }, n => Assert.Equal(10, n));
	}

	[Fact]
	public void GenerateWritesCopiesAndOpensTheLevelThatPlayGeneratedPlays()
	{
		Host.Start(new[] { "levelMode=GENERATE", "maxLines=8", "toys=12,13,16" });
		// The grid is copied now because the second Start replaces it.
		BubbleType[,] generated = Grid();

		Assert.Equal(File.ReadAllText(LevelFile("00_autolevel")), ClipboardHelper.clipBoard);
		Assert.Contains("Application.OpenURL: " + LevelFile("00_autolevel"), output.ToString());
		Host.Start(new[] { "levelMode=PLAYGENERATED" });
		Assert.Equal(generated, Grid());
	}

	[Fact]
	public void GenerateAndSaveWritesTheNextLevelWhichTheMapThenPlays()
	{
		Host.Start(new[] { "levelMode=GENERATEANDSAVE", "testLevelNumber=4", "maxLines=6" });
		BubbleType[,] generated = Grid();

		Host.Start(new[] { "level=4" });
		Assert.Equal(generated, Grid());
	}

	/// <summary>
	/// Every toy kind, blocks and the mirror on small and large grids end, open their level-start
	/// page, and leave no bubble without support above.
	/// </summary>
	[Fact]
	public void GeneratedLevelsKeepTheGeneratorsRules()
	{
		// Two grid sizes, both symmetry settings and six seeds make 24 generated levels, and the
		// seed is reset before each one so every case repeats exactly.
		foreach (string lines in new[] { "5", "30" })
		{
			foreach (string symH in new[] { "false", "true" })
			{
				for (int seed = 0; seed < 6; seed++)
				{
					UnityEngine.Random.InitState(seed);
					Host.Start(new[] { "levelMode=GENERATE", "maxLines=" + lines, "symH=" + symH, "toys=12,13,14,15,16,16,16,16,16,16",
						"bricksNum=5", "randomNum=5", "voidNum=5", "density=0.6" });
					Assert.Equal(PopUpState.LEVELSTART, PopUpManager.Instance().currentPopUpState);

					BubbleGrid grid = LevelLoader.LoadLevel("00_autolevel").bubbleGrid;
					// Row 0 is skipped because a top-row bubble has nothing above it to hang from.
					for (int row = 1; row < grid.rows; row++)
					{
						for (int col = 0; col < grid.cols; col++)
						{
							if (Misc.IsIndexValid(new Index(row, col), 9) && grid.grid[col, row].bubbleType != BubbleType.None)
								Assert.Contains(Misc.GetNeighboursTop(new Index(row, col)), n => Misc.IsIndexValid(n, 9) && grid.grid[n.col, n.row].bubbleType != BubbleType.None);
						}
					}
				}
			}
		}
	}
}

/*
 * Plays levels shot by shot through the host and checks the results: where a tap aims, how matches
 * pop, what each special bubble removes, winning, stars, failing, buying moves and a level that
 * creeps down. Most tests either play shipped levels 1 to 3 or write level 4 with WriteLevel, so
 * the grid and the shot colours are known.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void ATapAimsWithinFifteenDegreesOfFlatAndDrawsTheBounce()
	{
		Play("level=4", "levelMode=GENERATE", "maxLines=5");
		Run("touch 640 160");

		// A tap at 640 160 turns the shooter to 15 - 90 = -75 degrees about z, the flat limit on
		// the right.
		Assert.Equal(Quaternion.Euler(0, 0, 15 - 90), Shooter.Instance().transform.rotation);
		List<float> dots = Shooter.Instance().trajectoryPoints.Where(dot => dot.gameObject.activeSelf).Select(dot => dot.position.x).ToList();
		float wall = Shooter.Instance().rightStart.x;
		// The farthest dot lies within half a unit inside the right wall, and the last dot is more
		// than a unit left of it, so the drawn path has bounced.
		Assert.InRange(dots.Max(), wall - 0.5f, wall);
		Assert.True(dots.Last() < dots.Max() - 1);
	}

	[Fact]
	public void AShotPopsThreeDropsWhatHungFromThemAndBringsTheNextBubble()
	{
		Play("level=1");
		GameBubble next = Shooter.Instance().nextBubble;
		ShootUp();

		Assert.Equal(new[] { BubbleType.None, BubbleType.None, BubbleType.None }, new[] { Cell(3, 3), Cell(3, 4), Cell(4, 3) });
		// Three pops at 10 each plus 20 give 50, and 50 / 400 = 0.125 is the star bar's target
		// fraction.
		Assert.Equal(3 * 10 + 20, LevelManager.Instance().score);
		Assert.Equal(50f / 400, StarBar.Instance().shouldPercent);
		// 28 to clear before the shot, less the three popped, gives 25, and one move is spent out
		// of 12.
		Assert.Equal(25, LevelManager.Instance().currentGoal);
		Assert.Equal(11, LevelManager.Instance().bubblesLeft);
		Assert.Same(next, Shooter.Instance().currentBubble);
		Assert.Equal(ShooterState.SHOOT, Shooter.Instance().shooterState);
	}

	[Fact]
	public void TwoOfAColourSnapAndStayThreePopAndABrickNeverMatches()
	{
		WriteLevel(4, "1,1,2", 10, "0 0 0 9 1 0 0 0 2");
		Play("level=4");
		ShootUp();

		Assert.Equal(2, Count(BubbleType.Red));
		GameBubble landed = GameGrid.Instance().bubbles[4, 1] ?? GameGrid.Instance().bubbles[3, 1];
		// The expected position rebuilds a cell centre from the landed bubble's own index. It
		// shifts by half a bubble before PositionToIndex and back after IndexToPosition, so the
		// bubble must sit exactly on its cell.
		Vector3 cell = GameGrid.Instance().transform.position + Misc.IndexToPosition(Misc.PositionToIndex(landed.transform.localPosition - new Vector3(0.5f, -0.5f, 0))) + new Vector3(0.5f, -0.5f, 0);
		Assert.Equal(cell, landed.transform.position);
		foreach (int row in new[] { 2, 3 })
			Assert.True(Misc.IsIndexValid(Misc.PositionToIndex(Misc.IndexToPosition(new Index(row, 0)) + Vector3.right * 100)));
		ShootUp();
		Assert.Equal(0, Count(BubbleType.Red));
		Assert.Equal(BubbleType.Brick, Cell(0, 3));
	}

	/// <summary>
	/// The shot lands under the middle of the blue row; blues elsewhere hang at the top left.
	/// </summary>
	[Fact]
	public void SpecialBubblesTakeWhatTheirNamesSay()
	{
		WriteLevel(4, "", 10, "3 1 1 1 1 1 1 1 1", "2 2 2 2 2 2 2 2 0", "3 3 3 3 3 3 3 3 3", "1 1 1 0 0 1 1 1 0");
		// Each case replays the same written level 4 in test mode, fires one booster straight up
		// and expects the blue, red and green counts that follow. The button name sits in the
		// tuple so that a failure shows which booster was off.
		var cases = new[] {
			("BoosterBomb", 8, 13, 8), ("BoosterAtomBomb", 6, 11, 5), ("BoosterLineBomb", 10, 8, 8),
			("BoosterAllColors", 1, 8, 8), ("BoosterEatColors", 0, 8, 8) };
		foreach (var (button, blue, red, green) in cases)
		{
			Play("levelMode=TESTLEVEL", "testLevelNumber=4");
			Run("click GUIManager." + button);
			ShootUp();
			Assert.Equal((button, blue, red, green), (button, Count(BubbleType.Blue), Count(BubbleType.Red), Count(BubbleType.Green)));
		}
	}

	[Fact]
	public void FreeingEveryToyWinsWithStarsByScoreAndPaysTheFirstThreeStars()
	{
		Play("level=2");
		ShootUp();

		Assert.Equal(LevelState.FINISH, LevelManager.Instance().levelState);
		Assert.Equal(PopUpState.FINISHED, PopUpManager.Instance().currentPopUpState);
		Assert.Equal(0, Count(BubbleType.Brick));
		Assert.Equal(3, GameManager.Instance().GetLevelStars(2));
		PopUpSuccess success = MySingleton<PopUpSuccess>.Instance;
		Assert.True(success.star1.activeSelf && success.star2.activeSelf && success.star3.activeSelf && success.bonus.activeSelf);
		// 13 diamonds are the new player's 10 plus 3 for the stars, and hearts stay at 5.
		Assert.Equal(13, GameManager.Instance().diamonds);
		Assert.Equal(5, GameManager.Instance().heart);
	}

	[Fact]
	public void ClearingTheGridWins()
	{
		WriteLevel(4, "1", 10, "0 0 0 1 1 1 0 0 0");
		Play("level=4");
		ShootUp();

		Assert.Equal(PopUpState.FINISHED, PopUpManager.Instance().currentPopUpState);
		Assert.Equal(0, GameManager.Instance().GetLevelStars(4));
	}

	[Fact]
	public void StarsNeedMoreThanThreeSixAndNineTenthsOfTheScoreGoal()
	{
		Play("level=1");
		// Each fraction is just past a third of the goal, and exactly 0.3 still gives no star.
		foreach (var (fraction, stars) in new[] { (0.3f, 0), (0.31f, 1), (0.61f, 2), (0.91f, 3) })
		{
			StarBar.Instance().UpdateStars(fraction);
			LevelManager.Instance().LoadLevel();
			PopUpSuccess success = MySingleton<PopUpSuccess>.Instance;
			Assert.Equal(stars, new[] { success.star1, success.star2, success.star3 }.Count(star => star.activeSelf));
			Assert.Equal(stars, GameManager.Instance().GetLevelStars(1));
		}
		// A lower result afterwards leaves the stored three stars in place.
		StarBar.Instance().UpdateStars(0.31f);
		LevelManager.Instance().LoadLevel();
		Assert.Equal(3, GameManager.Instance().GetLevelStars(1));
	}

	[Fact]
	public void RunningOutOfMovesOpensTheFailPopUpThatFits()
	{
		// Offering more moves with 10 diamonds opens FAILMORE, with 9 it opens FAILMOREADS, and
		// with none offered it opens FAIL.
		foreach (var (more, diamonds, popUp) in new[] { (true, 10, PopUpState.FAILMORE), (true, 9, PopUpState.FAILMOREADS), (false, 10, PopUpState.FAIL) })
		{
			Play("level=1");
			LevelManager.Instance().bubblesLeft = 1;
			LevelManager.Instance().moreAvailable = more;
			GameManager.Instance().diamonds = diamonds;
			ShootUp();

			Assert.Equal(popUp, PopUpManager.Instance().currentPopUpState);
			Assert.Equal(LevelState.FAIL, LevelManager.Instance().levelState);
		}
	}

	[Fact]
	public void AgainGivesTenMovesForTenDiamondsOrAfterTheRewardedVideo()
	{
		Play("level=1");
		LevelManager.Instance().bubblesLeft = 1;
		ShootUp();
		Run("click PopUpFailMore.Again");
		// The new player's 10 diamonds are all spent on the ten moves.
		Assert.Equal((10, 0, LevelState.PLAY, PopUpState.NONE), (LevelManager.Instance().bubblesLeft, GameManager.Instance().diamonds, LevelManager.Instance().levelState, PopUpManager.Instance().currentPopUpState));

		Play("level=1");
		LevelManager.Instance().bubblesLeft = 1;
		ShootUp();
		Run("click PopUpFailMoreAds.WatchMovie");
		// Clicking WatchMovie alone keeps the pop-up open; the moves come only once the AdColony
		// reward reports success.
		Assert.Equal(PopUpState.FAILMOREADS, PopUpManager.Instance().currentPopUpState);
		AdColonyAdAgent.OnV4VCResult(true, "moves", 10);
		Assert.Equal((10, LevelState.PLAY, PopUpState.NONE), (LevelManager.Instance().bubblesLeft, LevelManager.Instance().levelState, PopUpManager.Instance().currentPopUpState));
	}

	[Fact]
	public void AMovingLevelCreepsDownAndIsLostAtTheLimitLine()
	{
		Play("level=3");
		float start = GameGrid.Instance().transform.position.y;
		Run("frames 60");
		Assert.True(GameGrid.Instance().transform.position.y < start - 0.15f);
		Assert.Equal(LevelState.PLAY, LevelManager.Instance().levelState);

		Run("frames 1500");
		Assert.Equal(PopUpState.FAIL, PopUpManager.Instance().currentPopUpState);
		// The bottom edge, half a bubble below the centre of the cell at column 0, row 8, must
		// stop within 0.05 under the limit line.
		float lowest = GameGrid.Instance().bubbles[0, 8].transform.position.y - 0.5f;
		Assert.InRange(lowest, Limit.Instance().transform.position.y - 0.05f, Limit.Instance().transform.position.y);
	}
}

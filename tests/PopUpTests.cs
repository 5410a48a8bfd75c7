/*
 * Checks the pop-ups and in-game GUI around play: the level-start pages, booster buttons and
 * slots, pausing, quitting and the end pop-ups. Tests press buttons through the host's click
 * command by component and button name, and read PopUpManager's current state to see which pop-up
 * is open. Most tests loop over cases and call Play or Host.Start afresh for each one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopUpTests : GameTest
{
	[Fact]
	public void TheLevelStartPopUpPagesThroughItsInfosAndPlayStartsTheLevel()
	{
		Host.Start(new[] { "level=1" });
		PopUpLevelStart start = PopUp(PopUpState.LEVELSTART).GetComponent<PopUpLevelStart>();

		Assert.Equal(LevelState.START, LevelManager.Instance().levelState);
		Assert.Equal("LEVEL 1", start.levelText.text);
		// Level 1 has two info pages: the first shows Next and hides the start button, and the
		// last swaps them.
		Assert.Equal((true, false, true, false, "1/2"), (start.infos[0].activeSelf, start.infos[1].activeSelf, start.nextButton.activeSelf, start.startButton.activeSelf, start.goalText.text));
		Run("click PopUpLevelStart.Next");
		Assert.Equal((false, true, false, true, "2/2"), (start.infos[0].activeSelf, start.infos[1].activeSelf, start.nextButton.activeSelf, start.startButton.activeSelf, start.goalText.text));
		Run("click PopUpLevelStart.Play");
		Assert.Equal((LevelState.PLAY, PopUpState.NONE, false), (LevelManager.Instance().levelState, PopUpManager.Instance().currentPopUpState, start.gameObject.activeSelf));
	}

	[Fact]
	public void PlayUnlocksTheLongTrajectoryAtLevelFourAndHandsOverABoosterEveryTenLevels()
	{
		Play("level=4", "levelMode=GENERATE");
		// At level 4, Play turns on the trajectory guide at length 7 and plays the booster effect,
		// and leaves booster slot 0 hidden.
		Assert.Equal((true, 7, true, false), (GUIManager.Instance().trajectory, Shooter.Instance().trajectoryLength, Shooter.Instance().boosterCreate.isPlaying, GUIManager.Instance().boosterButtons[0].activeSelf));

		// Every tenth level from 10 to 50 hands one booster straight to the shooter as its loaded
		// bubble.
		foreach (var (level, type) in new[] { (10, BubbleType.AllColors), (20, BubbleType.Bomb), (30, BubbleType.AtomBomb), (40, BubbleType.LineBomb), (50, BubbleType.EatColors) })
		{
			Play("level=" + level, "levelMode=GENERATE");
			Assert.Equal(type, Shooter.Instance().currentBubble.bubbleType);
		}
	}

	[Fact]
	public void TheBoosterSlotsShownMatchTheLevel()
	{
		// Each string lists which of the six booster buttons are active: none at level 3, slot 0
		// from level 4, slot 1 from level 10, five slots by level 49 and all six at level 50.
		foreach (var (level, slots) in new[] { (3, ""), (4, "0"), (10, "01"), (49, "01234"), (50, "012345") })
		{
			Host.Start(new[] { "level=" + level, "levelMode=GENERATE" });
			GameObject[] buttons = GUIManager.Instance().boosterButtons;
			Assert.Equal(slots, string.Concat(Enumerable.Range(0, 6).Where(n => buttons[n].activeSelf)));
		}
	}

	[Fact]
	public void ABoosterButtonSpendsOneOfItsCountAndDoesNothingAtZero()
	{
		Play("level=1");
		BubbleType loaded = Shooter.Instance().currentBubble.bubbleType;
		// With no boosters owned, both clicks do nothing: the loaded bubble is kept and the
		// trajectory stays at its short length of 2.
		Run("click GUIManager.BoosterBomb", "click GUIManager.BoosterTrajectory");
		Assert.Equal((loaded, 2), (Shooter.Instance().currentBubble.bubbleType, Shooter.Instance().trajectoryLength));

		GameManager.Instance().SetBoosterBomb(2);
		GameManager.Instance().SetBoosterTraj(1);
		Run("click GUIManager.BoosterBomb", "click GUIManager.BoosterTrajectory");
		// With stock, each click applies its booster and spends one: the bomb count goes from 2 to
		// 1, the trajectory count from 1 to 0, and the guide grows to 7.
		Assert.Equal((BubbleType.Bomb, 1, 7, 0), (Shooter.Instance().currentBubble.bubbleType, GameManager.Instance().boosterBomb, Shooter.Instance().trajectoryLength, GameManager.Instance().boosterTraj));
	}

	[Fact]
	public void EscapeOrLostFocusPausesOnlyAPlayedLevel()
	{
		Host.Start(new[] { "level=1" });
		// Neither escape nor losing focus pauses the game while the level-start pop-up is open.
		Run("key escape", "focus off");
		Assert.Equal(PopUpState.LEVELSTART, PopUpManager.Instance().currentPopUpState);

		Run("click PopUpLevelStart.Play", "key escape");
		Assert.Equal((LevelState.PAUSE, PopUpState.PAUSE), (LevelManager.Instance().levelState, PopUpManager.Instance().currentPopUpState));
		Run("click PopUpPause.Resume", "focus off");
		Assert.Equal((LevelState.PAUSE, PopUpState.PAUSE), (LevelManager.Instance().levelState, PopUpManager.Instance().currentPopUpState));
		Run("click PopUpPause.Resume");
		Assert.Equal((LevelState.PLAY, PopUpState.NONE), (LevelManager.Instance().levelState, PopUpManager.Instance().currentPopUpState));

		// Once a level has finished, losing focus opens no pop-up.
		LevelManager.Instance().levelState = LevelState.FINISH;
		Run("focus off");
		Assert.Equal(PopUpState.NONE, PopUpManager.Instance().currentPopUpState);
	}

	[Fact]
	public void QuitFromPauseGivesUpAndLoadsTheMenu()
	{
		Play("level=1");
		Run("key escape", "click PopUpPause.Quit");
		Assert.Equal(PopUpState.QUIT, PopUpManager.Instance().currentPopUpState);
		Run("click PopUpQuit.Quit", "frames 1");

		Assert.Contains("GoogleAnalytics: Game/Lost/Give up/1", output.ToString());
		Assert.Contains("Application.LoadLevel: scene 2", output.ToString());
		Assert.NotNull(Object.FindObjectsOfType(typeof(MenuGUI)).SingleOrDefault());
	}

	[Fact]
	public void TheEndPopUpsShowTheChosenCharacterAndTheirNextLoadsTheMenu()
	{
		foreach (var (popUp, next) in new[] { (PopUpState.FINISHED, "PopUpSuccess.Next"), (PopUpState.FAIL, "PopUpFail.Next"),
			(PopUpState.FAILMORE, "PopUpFailMore.Next"), (PopUpState.FAILMOREADS, "PopUpFailMoreAds.Next"), (PopUpState.QUIT, null) })
		{
			Play("level=1", "character=2");
			PopUpManager.Instance().SetPopUp(popUp);
			Transform shown = PopUp(popUp).transform;
			// With character 2, every end pop-up shows the girl and has no object named boy.
			Assert.Equal((false, true), (shown.GetComponentsInChildren<Transform>().Any(t => t.gameObject.name == "boy"), shown.GetComponentsInChildren<Transform>().Any(t => t.gameObject.name == "girl")));
			// QUIT has no Next button, so only its character is checked.
			if (next == null)
				continue;
			Run("click " + next, "frames 1");
			Assert.NotEmpty(Object.FindObjectsOfType(typeof(MenuGUI)));
		}
	}
}

/*
 * Checks what the scene prints and animates over time: a typed session's text output, the star bar
 * and win-star tweens, the swap arrow, sprite groups and the limit line. Animations are advanced
 * with the host's frames command and read at set frame counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
	[Fact]
	public void ATypedSessionPlaysAShotAndGivesUpToTheMenu()
	{
		Host.Start(new[] { "level=1" });
		Run("click PopUpLevelStart.Next", "click PopUpLevelStart.Play", "frames 60", "touch 320 600", "frames 120", "show",
			"key escape", "click PopUpPause.Quit", "click PopUpQuit.Quit", "frames 1", "show");

		string printed = output.ToString();
		// After one shot there are 11 moves, a score of 50 and 25 bubbles to clear; stars 0.13 is
		// 50 / 400 = 0.125 rounded.
		Assert.Contains("MasterAudio: Pop\nstate PLAY, pop-up NONE, moves 11, score 50, bubbles to clear 25, stars 0.13", printed.Replace("\r", ""));
		Assert.Contains("     .   .   .   .   .   .   .   .\n   .   .   .   .   .   .   .   .   .\nGoogleAnalytics: Game/Lost/Give up/1", printed.Replace("\r", ""));
		Assert.Contains("Application.LoadLevel: scene 2\nEnglish\nmenu: diamonds 10, hearts 5, character boy, IosCheck hidden\n", printed.Replace("\r", ""));
	}

	[Fact]
	public void TheStarBarShowsAStarPastEachThresholdAndFillsTowardTheScore()
	{
		Play("level=1");
		StarBar bar = StarBar.Instance();
		foreach (var (fraction, shown) in new[] { (0.35f, "100"), (0.95f, "111"), (0.7f, "110") })
		{
			bar.UpdateStars(fraction);
			Assert.Equal(shown, string.Concat(new[] { bar.star1, bar.star2, bar.star3 }.Select(star => star.gameObject.activeSelf ? "1" : "0")));
		}
		Run("frames 120");
		// After 120 frames the fill reaches a clip x of -0.3, and the first star has settled at
		// scale 0.75, fully opaque.
		Assert.Equal(-0.3f, bar.stars.ClipRect.x, 3);
		Assert.Equal((0.75f, 1f), (bar.star1.scale.x, bar.star1.color.a));
	}

	[Fact]
	public void AWinStarFadesAndShrinksInAfterItsDelay()
	{
		Play("level=1");
		StarBar.Instance().UpdateStars(0.95f);
		LevelManager.Instance().LoadLevel();
		tk2dSprite star = MySingleton<PopUpSuccess>.Instance.star3.GetComponent<tk2dSprite>();

		// The third star is still invisible at frame 50, starts large, between 2 and 5, by frame
		// 60, and reaches full alpha and scale 1 by frame 120; one StarNew sound plays per star.
		Run("frames 50");
		Assert.Equal(0f, star.color.a);
		Run("frames 10");
		Assert.InRange(star.scale.x, 2, 5);
		Run("frames 60");
		Assert.Equal((1f, 1f), (star.color.a, star.scale.x));
		Assert.Equal(3, output.ToString().Split("MasterAudio: StarNew").Length - 1);
	}

	[Fact]
	public void TheWinStarSpinsClockwise()
	{
		Play("level=1");
		LevelManager.Instance().LoadLevel();
		Run("frames 60");
		Transform star = Object.FindObjectsOfType(typeof(RotateWinStar)).Cast<RotateWinStar>().Single().transform;
		// A z rotation by angle a has a quaternion z of sin(a / 2), so the star must have turned
		// -0.3 radians, clockwise, in 60 frames.
		Assert.Equal(Mathf.Sin(-0.3f / 2), star.rotation.z, 3);
	}

	[Fact]
	public void TheSwapArrowTurnsAFullCircleEveryTwoSeconds()
	{
		Play("level=1");
		SwapNotification.Instance().MakeAnimation();
		Run("frames 60");
		// A quaternion z of -1 means a half turn after 60 frames; an absolute w of 1 after 120
		// frames means a full turn.
		Assert.Equal(-1, SwapNotification.Instance().transform.rotation.z, 2);
		Run("frames 60");
		Assert.Equal(1, Mathf.Abs(SwapNotification.Instance().transform.rotation.w), 2);
	}

	[Fact]
	public void ASpriteGroupSetsTheAlphaOfEverySpriteUnderIt()
	{
		Host.Start(new[] { "level=1" });
		TkSpriteGroup group = (TkSpriteGroup)Object.FindObjectsOfType(typeof(TkSpriteGroup)).Single();
		group.SetAlpha(0.5f);
		Assert.All(group.GetComponentsInChildren<tk2dSprite>(), sprite => Assert.Equal(0.5f, sprite.color.a));
		// Without this check, an empty group would pass the Assert.All above.
		Assert.NotEmpty(group.GetComponentsInChildren<tk2dSprite>());
	}

	[Fact]
	public void TheLimitLineBlinksOnMovingLevelsOnly()
	{
		Host.Start(new[] { "level=1" });
		Assert.Empty(Object.FindObjectsOfType(typeof(Limit)));

		Host.Start(new[] { "level=3" });
		tk2dTiledSprite line = Limit.Instance().limit;
		// To one decimal, alpha is 0.5 at 14 frames, 1 at 29 frames and 0 at 59 frames.
		Run("frames 14");
		Assert.Equal(0.5f, line.color.a, 1);
		Run("frames 15");
		Assert.Equal(1f, line.color.a, 1);
		Run("frames 30");
		Assert.Equal(0f, line.color.a, 1);
	}
}

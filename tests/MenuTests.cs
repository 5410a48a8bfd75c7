/*
 * Drives the menu scene and the ad, purchase and ad-listener hooks, and reads the console output
 * where the game prints its ad calls. ReturnFrom plays a generated level and quits it through the
 * pause and quit pop-ups, which brings up the menu and the ad decision. Menu opens the menu scene
 * directly after a Start. Tests clear the captured output first, so an assertion sees only the
 * round it checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Plays a level and gives it up, back to the menu.
	/// </summary>
	private void ReturnFrom(int pLevel)
	{
		output.GetStringBuilder().Clear();
		Play("level=" + pLevel, "levelMode=GENERATE");
		// The last frame lets the requested menu scene load before the output is read.
		Run("key escape", "click PopUpPause.Quit", "click PopUpQuit.Quit", "frames 1");
	}

	private static void Menu(params string[] pArgs)
	{
		Host.Start(pArgs);
		// The menu scene is loaded and one frame is run so its objects exist before a test looks
		// them up.
		Application.LoadLevel(Host.MENUSCENE);
		Application.RunFrame();
	}

	[Fact]
	public void ReturningFromALevelAboveFourAsksForAnInterstitialAndEveryTenthForAVideo()
	{
		AdColonyAdAgent.Instance().normalVideoAvailable = true;
		// levelPlayed starts at 8, so the two returns count 9 and 10. The ninth loads an
		// interstitial and makes no AdColony call. The tenth shows the AdColony video and loads no
		// interstitial.
		GameManager.Instance().levelPlayed = 8;
		ReturnFrom(5);
		Assert.Equal((true, false), (output.ToString().Contains("AdMob: LoadInterstitialAd"), output.ToString().Contains("AdColony")));
		ReturnFrom(5);
		Assert.Equal((false, true), (output.ToString().Contains("AdMob: LoadInterstitialAd"), output.ToString().Contains("AdColony: ShowVideoNormal")));

		AdColonyAdAgent.Instance().normalVideoAvailable = false;
		// At the twentieth return the video is not available, so an interstitial is loaded in its
		// place. levelPlayed reaching 20 shows that each return counts one play.
		GameManager.Instance().levelPlayed = 19;
		ReturnFrom(5);
		Assert.Contains("AdMob: LoadInterstitialAd", output.ToString());
		Assert.Equal(20, GameManager.Instance().levelPlayed);

		output.GetStringBuilder().Clear();
		Application.LoadLevel(Host.MENUSCENE);
		Application.RunFrame();
		Assert.DoesNotContain("AdMob", output.ToString());
	}

	[Fact]
	public void NoAdsAfterLevelsUpToFourOrOnceAdRemovalIsOwned()
	{
		// Level 4 is the highest level whose return prints no AdMob call.
		ReturnFrom(4);
		Assert.DoesNotContain("AdMob", output.ToString());

		// Reporting ad_removal as already owned is enough to stop ads on a level-5 return and to
		// turn useAds off.
		SmartIAPAgent.OnOwnedItemReported("ad_removal");
		ReturnFrom(5);
		Assert.DoesNotContain("AdMob", output.ToString());
		Assert.False(GameManager.Instance().useAds);
	}

	[Fact]
	public void APurchaseAddsItsDiamondsShowsThemAndAdRemovalTurnsAdsOff()
	{
		Menu("level=1");
		int diamonds = GameManager.Instance().diamonds;
		foreach (var (sku, added) in new[] { ("diam_new_50", 50), ("diam_new_140", 140), ("diam_new_310", 310), ("diam_new_680", 680), ("diam_new_1100", 1100) })
		{
			SmartIAPReceipt receipt = new SmartIAPReceipt();
			receipt.sku = sku;
			SmartIAPAgent.OnPurchaseCompleted(receipt);
			// The running total is compared with the menu's diamond label after each purchase, so
			// every pack must add exactly its amount and show it at once.
			diamonds += added;
			Assert.Equal(diamonds + "", MenuGUI.Instance().diamonds.text);
		}
		SmartIAPReceipt removal = new SmartIAPReceipt();
		removal.sku = "ad_removal";
		SmartIAPAgent.OnPurchaseCompleted(removal);

		// The totals are read again after Init runs, so the diamonds and the ad setting must both
		// hold through it.
		GameManager.Instance().Init();
		Assert.Equal((diamonds, false), (GameManager.Instance().diamonds, GameManager.Instance().useAds));
	}

	[Fact]
	public void ChartboostEventsPrintWhileDebugIsOn()
	{
		Menu("level=1");
		ChartboostAdListener listener = (ChartboostAdListener)Object.FindObjectsOfType(typeof(ChartboostAdListener)).Single();
		ChartboostAdAgent.OnReceiveAdInterstitial("Home");
		ChartboostAdAgent.OnAdRewardedVideoCompleted("Home", 5);
		Assert.Contains("ChartboostAdListener - OnReceiveAdInterstitial() Fired. Location: Home", output.ToString());
		Assert.Contains("ChartboostAdListener - OnAdRewardedVideoCompleted() Fired. Location: Home, reward: 5", output.ToString());

		listener.debug = false;
		output.GetStringBuilder().Clear();
		ChartboostAdAgent.OnReceiveAdInterstitial("Home");
		listener.debug = true;
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void TheMenuShowsTheChosenCharacterOnly()
	{
		Menu("character=2");
		GenderSelectorTutorial selector = (GenderSelectorTutorial)Object.FindObjectsOfType(typeof(GenderSelectorTutorial)).Single();
		Assert.Equal((false, true), (selector.boy.activeSelf, selector.girl.activeSelf));
	}

	[Fact]
	public void IosCheckHidesItsObject()
	{
		Menu("level=1");
		Assert.Empty(Object.FindObjectsOfType(typeof(IosCheck)));
	}

	[Fact]
	public void TheGradientMeshGetsFourVerticesAndItsCornerColours()
	{
		Menu("level=1");
		VertexGradientMenu[] segments = Object.FindObjectsOfType(typeof(VertexGradientMenu)).Cast<VertexGradientMenu>().ToArray();
		Mesh mesh = segments[0].GetComponent<MeshFilter>().mesh;

		Assert.Equal((4, 4), (mesh.vertices.Length, mesh.colors.Length));
		Assert.Equal(segments[0].leftBottom, mesh.colors[2]);
		Assert.Equal(segments[0].rightTop, segments[1].rightBottom);
		Assert.Equal(segments[0].transform.localPosition.y + segments[0].height, segments[1].transform.localPosition.y);
	}

	[Fact]
	public void ALongTextIsScaledDownToItsMaxWidth()
	{
		Menu("level=1");
		tk2dTextMaxTextWidth fit = (tk2dTextMaxTextWidth)Object.FindObjectsOfType(typeof(tk2dTextMaxTextWidth)).Single();
		tk2dTextMesh text = fit.GetComponent<tk2dTextMesh>();

		Assert.Equal(fit.maxWidth, text.GetEstimatedMeshBoundsForString(text.text).extents.x, 3);
		Assert.Equal(text.scale.x, text.scale.y);
	}
}

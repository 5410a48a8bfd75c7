// Stand-ins for the services the game calls and no registry serves: MasterAudio (sounds),
// GoogleAnalyticsV3 (events), CameraFade (fading scene loads) and I2 Localization. Sounds and events
// are printed; CameraFade asks the engine to load the scene.
using UnityEngine;

public static class MasterAudio
{
	public static void PlaySoundAndForget(string pSound)
	{
		Debug.Log("MasterAudio: " + pSound);
	}
}

public class GoogleAnalyticsV3
{
	private static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	public static GoogleAnalyticsV3 getInstance()
	{
		return instance;
	}

	public void LogEvent(string pCategory, string pAction, string pLabel, long pValue)
	{
		Debug.Log("GoogleAnalytics: " + pCategory + "/" + pAction + "/" + pLabel + "/" + pValue);
	}
}

public static class CameraFade
{
	public static void LoadLevel(int pLevel, float pFadeOut, float pFadeIn, Color pColor)
	{
		Application.LoadLevel(pLevel);
	}
}

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static string CurrentLanguage = "English";
	}
}

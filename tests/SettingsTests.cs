// Job A4: sound and vibration settings, the language and its font.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void SoundSettingIsKeptAcrossRuns()
	{
		using (TestHost game = new TestHost())
		{
			string first = game.RunProcess("MainMenu2", "click Sound", "look");
			Assert.Contains("Clicked hardware toggle: Audio", first);
			Assert.Contains("Sound Off=Off", first);
			string second = game.RunProcess("MainMenu2", "look");
			Assert.Contains("Sound Off=Off", second);
			Assert.Contains("Vibration On=On", second);
		}
	}

	[Theory]
	[InlineData("German", null, "German")]
	[InlineData("German", "French", "French")]
	[InlineData("Chinese", null, "Chinese")]
	public void LanguageFollowsDeviceOrForcedSetting(string device, string forced, string expected)
	{
		Environment.SetEnvironmentVariable("GAME_DEVICE_LANGUAGE", device);
		Environment.SetEnvironmentVariable("GAME_FORCE_LANGUAGE", forced);
		try
		{
			using (TestHost game = new TestHost())
			{
				game.Run("MainMenu2");
				Assert.Equal(expected, Localization.instance.currentLanguage);
				UIFont font = GameObject.Find("Font").GetComponent<UIFont>();
				Assert.Equal(expected == "Chinese", font.replacement != null);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DEVICE_LANGUAGE", null);
			Environment.SetEnvironmentVariable("GAME_FORCE_LANGUAGE", null);
		}
	}
}

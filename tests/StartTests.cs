/*
 * Checks the splash scene: it stays up for about two seconds, then loads the menu with English
 * saved as the language and the starting 500 gems.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SplashOpensTheMenuAfterTwoSecondsInTheDevicesLanguage()
	{
		Host.Start("Splash");
		Play("wait 1.9");
		Assert.Equal("Splash", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Play("wait 0.2");
		Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Equal("EN", PlayerPrefs.GetString("LanguageCode"));
		Assert.Equal(500, PlayerPrefs.GetInt("GemCount"));
	}
}

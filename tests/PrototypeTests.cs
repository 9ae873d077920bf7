// The prototype scenes: the balance game ("Balance"), the magnetic cells ("Magnetic") and the effects and helpers
// of "Misc".
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrototypeTests : GameTest
{
	// The fixed seed gives the weights 8, 6, 6, 4; the packs stand at distances -2, -1, 1, 2.
	[Fact]
	public void BalanceIsWonWhenTheBeamSurvivesTheFinalCountdown()
	{
		Host.Start("Balance");
		BalanceController balance = Find<BalanceController>("Main Camera");
		Play("wait 0.1", "down Canvas/Balance/Pack4", "up", "wait 0.3");
		Assert.Equal("8", Find<Text>("Canvas/Balance/Pack4/Weight(Clone)/Text").text);

		Play("down Canvas/Balance/Pack1", "up", "wait 0.3", "down Canvas/Balance/Pack2", "up", "wait 0.3",
			"down Canvas/Balance/Pack3", "up", "wait 2");
		Assert.True(balance.finalFlag);
		Assert.False(balance.winFlag);
		string printed = Play("wait 4");
		Assert.Contains("GameWinEvents", printed);
		Assert.True(balance.winFlag);
		Assert.False(balance.isFinished);
		Assert.Equal(0f, Find<Image>("Canvas/FinalTimer/Fill").fillAmount);
	}

	[Fact]
	public void BalanceIsLostWhenAnEndTouchesTheGround()
	{
		Host.Start("Balance");
		BalanceController balance = Find<BalanceController>("Main Camera");
		Play("wait 0.1", "down Canvas/Balance/Pack4", "up", "wait 3");
		Assert.False(balance.isFinished);
		float tilt = Find("Canvas/Balance").transform.eulerAngles.z;
		Assert.True(tilt > 270f && tilt < 360f, "the right end goes down: " + tilt);
		Play("wait 3");
		Assert.True(balance.isFinished);
		tilt = Find("Canvas/Balance").transform.eulerAngles.z;
		Play("wait 1");
		Assert.Equal(tilt, Find("Canvas/Balance").transform.eulerAngles.z);
	}

	// Charges 10, -10, 0, 20 grow one unit a second away from zero; a drag sends half of the source's charge.
	[Fact]
	public void MagneticCellsGrowAndADragSendsHalfTheCharge()
	{
		Host.Start("Magnetic");
		Play("wait 3");
		Assert.Equal(new[] { "12", "-12", "Nötr", "22" }, new[] { Charge(1), Charge(2), Charge(3), Charge(4) });

		Play("down Board/Cell1", "over Board/Cell2", "up", "wait 0.3");
		MagneticCell cell1 = Find<MagneticCell>("Board/Cell1");
		Assert.False(cell1.isActive);
		Assert.Equal(9, cell1.value);
		string printed = Play("wait 2");
		Assert.Contains("Cips", printed);
		Assert.True(cell1.isActive);
		Assert.Equal(new[] { "7", "-7", "Nötr", "25" }, new[] { Charge(1), Charge(2), Charge(3), Charge(4) });

		// A neutral cell has nothing to send: both cells go on.
		Play("down Board/Cell3", "over Board/Cell4", "up", "wait 1");
		Assert.True(Find<MagneticCell>("Board/Cell3").isActive);
		Assert.True(Find<MagneticCell>("Board/Cell4").isActive);
	}

	// Misc: particles fly between the atom and its near objects, the looped effect stops itself after 2.5 s, the
	// background follows the gyroscope, a shooting star crosses the sky and goes.
	[Fact]
	public void MiscEffectsMoveAndStopThemselves()
	{
		Host.Start("Misc");
		Play("wait 0.6");
		Assert.Equal(new[] { "Near1", "Near2" }, Find<ParticleAnimator>("Atom").nearObjectList.Select(t => t.name).OrderBy(n => n));
		Assert.Contains(Host.Roots, r => r != null && r.name == "Particle" && r.activeSelf);
		Assert.NotEqual(0f, Find("RandomDir").transform.eulerAngles.z);
		Assert.True(Find<ParticleSystem>("Effect").isPlaying);

		Play("wait 2.5");
		Assert.False(Find<ParticleSystem>("Effect").isPlaying);
		Assert.False(Find<CFX_Demo_Translate>("Effect").enabled);

		Play("gyro 0.2 -0.4", "wait 0.1");
		Assert.Equal(new Vector3(-0.1f, -0.2f, 0f), Find("Background").transform.localPosition);

		Assert.Null(Find("StarEffect(Clone)"));
		Play("wait 14.8");
		Assert.NotNull(Find("StarEffect(Clone)"));
		Play("wait 2");
		Assert.Null(Find("StarEffect(Clone)"));
	}

	// Screens narrower than 0.56 width/height shrink the panel and the level list.
	[Theory]
	[InlineData(1920, 1f, 700f)]
	[InlineData(2000, 0.9f, 575f)]
	[InlineData(2340, 0.9f, 575f)]
	public void MiscScalersShrinkPanelsOnTallScreens(int height, float scale, float listHeight)
	{
		Screen.width = 1080;
		Screen.height = height;
		Host.Start("Misc");
		Play("wait 0.02");
		Assert.Equal(new Vector2(scale, scale), (Vector2)Find("Canvas/Panel").transform.localScale);
		Assert.Equal(new Vector2(scale, scale), (Vector2)Find("Canvas/LevelsScrollPanel").transform.localScale);
		Assert.Equal(listHeight, Find<RectTransform>("Canvas/LevelsScrollPanel").sizeDelta.y);
	}

	// Misc's helpers: HasSetCheck's answer, a package look-up, a sound (after a second, with sound on), and letter
	// tiles taken from and given back to the pool.
	[Fact]
	public void MiscHelpersAnswerPlayAndPoolLetters()
	{
		PlayerPrefs.SetInt("Sound", 1);
		Host.Start("Misc");
		Assert.Contains("True", Play("wait 0.02"));
		Assert.Contains("= false", Play("call HasSetCheck HasSetCheck.CanBeMadeFrom kalem kaplan"));
		Assert.Contains("= \"Keşif\"", Play("call UserLevelController UserLevelController.GetPackageName 7"));

		AudioSource audio = Find<AudioSource>("OtherSounds");
		Play("call OtherSounds OtherSounds.PlaySound 3");
		Assert.False(audio.isPlaying);
		Play("wait 1.1", "call OtherSounds OtherSounds.PlaySound 3");
		Assert.True(audio.isPlaying);
		Assert.Equal("LevelComplete", audio.clip.name);
		PlayerPrefs.SetInt("Sound", 0);
		Play("scene Misc", "wait 1.1", "call OtherSounds OtherSounds.PlaySound 3");
		Assert.False(Find<AudioSource>("OtherSounds").isPlaying);

		Play("click Canvas/TakeLetter", "click Canvas/TakeLetter");
		Assert.Equal(new[] { "K 1", "A 1" }, Tiles(Find("Canvas/Letters").transform));
		Play("click Canvas/ReturnLetter");
		Assert.Equal(new[] { "A 1" }, Tiles(Find("Canvas/Letters").transform));
		Assert.Equal(new[] { "L 0", "E 0", "M 0", "K 0" }, Tiles(Find("CharacterPool").transform));
	}

	// GameDataController reads Data.json when the scene starts and writes it back when the game quits.
	[Fact]
	public void GameDataIsSavedOnQuitAndLoadedOnTheNextStart()
	{
		string file = Path.Combine(dataPath, "Data.json");
		File.WriteAllText(file, "{\"totalCoin\":12.5,\"totalGem\":3,\"enemyLevel\":2,\"clickerLevel\":4,\"powerUpLevels\":[1,2],"
			+ "\"powerUpDurations\":[0.5],\"powerUpCooldowns\":[],\"buildLevels\":[7]}");
		Host.Start("Misc");
		Play("wait 0.1");
		File.Delete(file);
		Play("quit");
		GameData saved = JsonUtility.FromJson<GameData>(File.ReadAllText(file));
		Assert.Equal("12.5 3 2 4 1,2 0.5 7", Describe(saved));

		Host.Start("Misc");
		Play("wait 0.1");
		Assert.Equal("12.5 3 2 4 1,2 0.5 7", Describe(Find<GameDataController>("GameData").gameData));
	}

	static string Describe(GameData d) => string.Join(" ", d.totalCoin, d.totalGem, d.enemyLevel, d.clickerLevel,
		string.Join(",", d.powerUpLevels), string.Join(",", d.powerUpDurations) + string.Join(",", d.powerUpCooldowns),
		string.Join(",", d.buildLevels));

	// Each tile: its letter and the alpha it is shown with.
	static string[] Tiles(Transform parent) => Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i))
		.Select(t => t.GetChild(0).GetComponent<Text>().text + " " + t.GetComponent<Image>().color.a).ToArray();

	static string Charge(int cell) => Find<Text>("Board/Cell" + cell + "/Text").text;
}

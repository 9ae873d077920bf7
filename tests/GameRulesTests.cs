// The game's rules behind the Main-scene jobs: where a crossword word may stand, the finished layout of every
// level, the word checks, the saved progress, the daily heart packages, the rate-us levels and the event windows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameRulesTests : MainSceneTest
{
	// ---- Crossword placement ---------------------------------------------------------------------------

	// PLATE stands horizontally at (0,0)..(4,0); the other word is tried at (x,y) in the given direction.
	[Theory]
	[InlineData("LEAP", "Vertical", 1, 0, 1)]     // crosses on its L
	[InlineData("TAP", "Vertical", 0, -2, 1)]     // crosses on its last letter, the P
	[InlineData("TALE", "Vertical", 1, 0, -1)]    // its T would stand on PLATE's L
	[InlineData("LATE", "Horizontal", 1, 0, -1)]  // runs over PLATE on the same letters
	[InlineData("TALE", "Horizontal", 0, 1, -1)]  // parallel, side by side
	[InlineData("TALE", "Horizontal", 5, 0, -1)]  // end to end after PLATE
	[InlineData("TALE", "Horizontal", -4, 0, -1)] // end to end before PLATE
	[InlineData("TALE", "Vertical", 2, 1, -1)]    // its end touches PLATE's side
	[InlineData("TALE", "Vertical", 0, 2, 0)]     // apart
	[InlineData("TALE", "Vertical", 5, 1, 0)]     // only a corner near PLATE's end
	public void AWordCrossesOnlyOnTheSameLetterAndNeverTouchesAnotherWord(string word, string direction, int x, int y, int expected)
	{
		CrossedWord plate = new CrossedWord("PLATE", "");
		CrossedWord other = new CrossedWord(word, "")
		{
			WordDirection = Enum.Parse<CrossedWord.Direction>(direction),
			StartingPosition = new Tile(x, y)
		};
		Assert.Equal(expected, plate.CanAccept(other));
	}

	public static IEnumerable<object[]> EveryLevel() =>
		new[] { false, true }.SelectMany(turkish => Enumerable.Range(0, 18).Select(level => new object[] { turkish, level }));

	// The scene lays the level out; every word of the level stands in a straight line of cells, crossing words
	// share one cell (so they read the same letter there), every word crosses another and no two words touch
	// side by side or end to end.
	[Theory]
	[MemberData(nameof(EveryLevel))]
	public void EveryLevelIsLaidOutWithEveryWordCrossingAndNoWordsTouching(bool turkish, int level)
	{
		Seed(level, turkish: turkish);
		Host.Start("Main");
		Play("wait 1");

		WordListObject words = WordGameCollection.instance.wordListData.wordListObjects[level];
		List<WordBlock> blocks = Game.wordBlocks;
		Assert.Equal(new[] { words.mainWord }.Concat(words.wordList).OrderBy(w => w), blocks.Select(b => b.currentWord).OrderBy(w => w));

		// Grid cells stand 0.5 apart in the grid's own space.
		Vector3 corner = Cells[0].transform.localPosition;
		Dictionary<GameObject, (int x, int y)> at = Cells.ToDictionary(c => c.gameObject,
			c => (Mathf.RoundToInt((c.transform.localPosition.x - corner.x) / 0.5f), Mathf.RoundToInt((c.transform.localPosition.y - corner.y) / 0.5f)));
		Assert.Equal(at.Count, at.Values.Distinct().Count());
		foreach (WordBlock block in blocks)
		{
			Assert.Equal(block.currentWord, string.Concat(block.cellList.Select(c => c.GetComponent<CellObject>().text)));
			(int x, int y) step = (at[block.cellList[1]].x - at[block.cellList[0]].x, at[block.cellList[1]].y - at[block.cellList[0]].y);
			Assert.Contains(step, new[] { (1, 0), (0, -1) });
			for (int i = 1; i < block.cellList.Count; i++)
			{
				Assert.Equal((at[block.cellList[0]].x + i * step.Item1, at[block.cellList[0]].y + i * step.Item2), at[block.cellList[i]]);
			}
		}
		foreach (WordBlock a in blocks)
		{
			Assert.True(blocks.Count == 1 || blocks.Any(b => b != a && b.cellList.Intersect(a.cellList).Any()), a.currentWord + " crosses no word");
			foreach (WordBlock b in blocks.Where(b => b != a))
			{
				List<GameObject> shared = a.cellList.Intersect(b.cellList).ToList();
				Assert.True(shared.Count <= 1, a.currentWord + " runs over " + b.currentWord);
				foreach (GameObject ca in a.cellList.Except(shared))
				{
					foreach (GameObject cb in b.cellList.Except(shared))
					{
						Assert.False(Math.Abs(at[ca].x - at[cb].x) + Math.Abs(at[ca].y - at[cb].y) == 1, a.currentWord + " touches " + b.currentWord);
					}
				}
			}
		}
	}

	// ---- Word checks -----------------------------------------------------------------------------------

	// The answer of the word check (true: taken, false: the wheel shakes) for the word, then for the same word again.
	[Theory]
	[InlineData(false, 3, "PLATE", true, false, 0)] // a grid word, then already found
	[InlineData(false, 3, "PELT", true, true, 1)]   // an extra word, found again but listed once
	[InlineData(false, 3, "LPT", false, false, 0)]  // not a word
	[InlineData(true, 7, "İLE", true, true, 1)]     // an extra word, looked up in Turkish lower case (ile)
	[InlineData(true, 8, "ALIK", true, true, 1)]    // (alık)
	public void TheWheelTakesGridWordsOnceAndExtraDictionaryWordsAndShakesTheRest(bool turkish, int level, string word, bool first, bool again, int extraWords)
	{
		Seed(level, turkish: turkish);
		PlayerPrefs.SetInt("ExtraWordsTutorial", 1);
		Host.Start("Main");
		Play("wait 2");
		Transform origin = Find("InputCanvas/Origin").transform;
		List<Transform> letters = LetterIndices(word).Select(i => origin.GetChild(i)).ToList();

		Assert.Equal(first, Game.CheckWord(word, letters));
		Play("wait 1");
		Assert.Equal(again, Game.CheckWord(word, letters));
		Play("wait 1");
		Assert.Equal(extraWords, Game.otherWords.Count);
		Assert.Equal(extraWords, Find("Canvas/OtherWordsPanel/Content").transform.childCount);
	}

	// ---- Saved progress --------------------------------------------------------------------------------

	[Fact]
	public void SavedProgressListsSolvedWordsInGridOrderExtraWordsInFoundOrderAndAHintFlagPerCell()
	{
		Seed(3);
		PlayerPrefs.SetInt("ExtraWordsTutorial", 1);
		Host.Start("Main");
		Play("wait 2");
		List<WordBlock> blocks = Game.wordBlocks;
		Spell(blocks[2].currentWord);
		Play("wait 1");
		Spell(blocks[0].currentWord);
		Play("wait 1");
		Spell("TAP");
		Play("wait 1");
		Spell("PELT");
		Play("wait 1", "click Canvas/Copy", "wait 1.5", "pause");

		Assert.Equal("PLATE", PlayerPrefs.GetString("MainWord"));
		Assert.Equal(blocks[0].currentWord + "-" + blocks[2].currentWord, PlayerPrefs.GetString("SolvedWords"));
		Assert.Equal("TAP-PELT", PlayerPrefs.GetString("OtherWords"));
		List<CellObject> cells = Game.cellObjects;
		string hints = string.Join("-", cells.Select(c => !c.fullFilled && Seen(c) != "" ? "1" : "0"));
		Assert.Equal(hints, PlayerPrefs.GetString("CopyCharacters"));
		Assert.Single(hints.Split('-'), "1");
	}

	[Fact]
	public void ASaveOfAnotherLevelIsDroppedWhenALevelOpens()
	{
		Seed(3);
		PlayerPrefs.SetString("MainWord", "STONE");
		PlayerPrefs.SetString("SolvedWords", "STONE");
		PlayerPrefs.SetString("OtherWords", "TEN");
		PlayerPrefs.SetString("CopyCharacters", "1-0-0");
		Host.Start("Main");
		Play("wait 2");

		Assert.Equal(0, LettersShown);
		Assert.Equal("0", TextOf("Canvas/OtherWords/Counter/Count"));
		Assert.All(new[] { "MainWord", "SolvedWords", "OtherWords", "CopyCharacters" }, key => Assert.False(PlayerPrefs.HasKey(key), key));
	}

	[Fact]
	public void ASaveWithEveryWordSolvedCountsTheLevelAndOpensTheNextOne()
	{
		Seed(5);
		PlayerPrefs.SetString("MainWord", "CREAM");
		PlayerPrefs.SetString("SolvedWords", "CREAM-CAME-RACE-ARM");
		Host.Start("Main");
		Play("wait 2");

		Assert.Equal(6, PlayerPrefs.GetInt("LastSubmittedLevel"));
		Assert.Equal("Level-7", TextOf("Canvas/LevelText"));
		Assert.Equal("Discovery", LevelSystem.instance.levelData.packageName);
		Assert.Equal(0, LettersShown);
	}

	// ---- Power-up costs -------------------------------------------------------------------------------

	// The free auto-solve belongs to the tutorial of normal level 2: the daily puzzle of the same number costs 300.
	[Fact]
	public void TheDailyPuzzleNumbered2GivesNoFreeAutoSolve()
	{
		Seed(0);
		PlayerPrefs.SetInt("TutorialDailyPuzzle", 1);
		PlayerPrefs.SetInt("DailyPuzzleIndex", 2);
		PlayerPrefs.SetInt("LastPlayedDay", DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear);
		Host.Start("Menu");
		Play("wait 0.5", "click Canvas/DailyPuzzle", "wait 2", "click Canvas/AutoSolve", "wait 1.5");
		Assert.Equal(200, PlayerPrefs.GetInt("GemCount"));
	}

	// ---- Daily heart packages --------------------------------------------------------------------------

	// The example's heart bar: gifts of 50, 100, 150 and 250 gems at 20, 40, 60 and 90 hearts.
	[Theory]
	[InlineData(18, 2, 50, 20)]
	[InlineData(20, 2, 0, 22)]
	[InlineData(38, 3, 100, 41)]
	[InlineData(57, 4, 150, 61)]
	[InlineData(88, 2, 250, 0)]  // the last package starts the bar again
	[InlineData(95, 1, 0, 1)]    // a bar of 90 or more starts again before the new hearts
	public void TheHeartBarOpensTheGiftOfTheLimitItPasses(int total, int collected, int gift, int totalAfter)
	{
		Seed(3);
		PlayerPrefs.SetInt("TutorialDailyPuzzle", 1);
		PlayerPrefs.SetInt("TotalHeartCount", total);
		GameController.isDailyPuzzleModeActive = true;
		Host.Start("Main");
		Play("wait 1");
		Game.dailyPuzzleLevelFinishController.OpenDailyPuzzleFinishPanel(collected);
		Play("wait 3");

		Assert.Equal(500 + gift, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal(totalAfter, PlayerPrefs.GetInt("TotalHeartCount"));
		Assert.Equal(gift > 0 ? "+" + gift : "", TextOf("Canvas/DailyPuzzleFinishPanel/Gift/GiftCount"));
		Assert.True(Find<Button>("Canvas/DailyPuzzleFinishPanel/Resume").interactable);
	}

	// ---- Rate-us levels --------------------------------------------------------------------------------

	// At the end of a level, with no interstitial served, rate-us asks on level 15 and every 50th level after it,
	// until the player has rated.
	[Theory]
	[InlineData(15, 0, true)]
	[InlineData(50, 0, true)]
	[InlineData(100, 0, true)]
	[InlineData(14, 0, false)]
	[InlineData(16, 0, false)]
	[InlineData(65, 0, false)]
	[InlineData(15, 1, false)]
	public void RateUsAsksOnLevel15AndEvery50thLevelUntilRated(int level, int rated, bool asks)
	{
		Seed(level);
		PlayerPrefs.SetInt("RateUs", rated);
		Host.Start("Main");
		Play("wait 0.5");
		typeof(GameController).GetMethod("ShowInterstitialAd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, null);
		Play("wait 0.5");

		Assert.Equal(asks, Find<Canvas>("RateUsCanvas").enabled);
		Assert.Equal(asks, ScaleX("RateUsCanvas/RateUsPanel") > 0);
	}

	// ---- Event windows ---------------------------------------------------------------------------------

	// The Turkish menu offers the holiday event on 3-9 June and the Ramadan event for 29 days from 6 May 2019.
	[Fact]
	public void TheEventButtonsShowOnlyInTheirDateWindows()
	{
		Seed(3, turkish: true);
		Host.Start("Menu");
		Play("wait 0.5");

		DateTime now = DateTime.Now;
		bool holiday = now.Month == 6 && now.Day >= 3 && now.Day < 10;
		double ramadanDays = (now - new DateTime(2019, 5, 6)).TotalDays;
		bool ramadan = !holiday && ramadanDays > 0 && ramadanDays < 29;
		Assert.Equal(holiday, Find("Canvas/Events/Holiday").activeSelf);
		Assert.Equal(ramadan, Find("Canvas/Events/Ramadan").activeSelf);
	}
}

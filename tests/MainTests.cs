// The jobs of the Main scene: play a level (5), hint (6), auto-solve (7), finish (8), save and restore (9),
// tutorials (10), daily puzzle (11), Ramadan and holiday events (12), the advantage offer (13) and ads and
// rate-us (14), each played through the example's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// What the Main-scene tests share: the player's seed, spelling on the wheel, reading the grid as the player sees it.
public abstract class MainSceneTest : GameTest
{
	// A returning player at the given level (English unless Turkish is asked for).
	protected static void Seed(int level, int gems = 500, bool turkish = false)
	{
		// Language and culture keys are set as a pair, "TR" with "tr-TR" or "EN" with "en-US", so
		// the Turkish event titles and the English texts the other tests read come out in one
		// language. The default of 500 gems is what later sums start from, e.g. 400 after one
		// 100-gem hint.
		PlayerPrefs.SetString("LanguageCode", turkish ? "TR" : "EN");
		PlayerPrefs.SetString("CultureInfoCode", turkish ? "tr-TR" : "en-US");
		PlayerPrefs.SetInt("First", 1);
		PlayerPrefs.SetInt("GemCount", gems);
		PlayerPrefs.SetInt("LastSubmittedLevel", level);
		// Written as the current local time in a sortable "yyyy-MM-ddTHH:mm:ss" form with no time
		// zone, so whatever reads it sees a play on the present day.
		PlayerPrefs.SetString("PlayDate", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
	}

	/// <summary>
	/// The controller is looked up again on every read, so after a scene reload it gives the new
	/// scene's controller and not one from the scene that was left.
	/// </summary>
	protected static GameController Game => Find<GameController>("Main Camera");

	protected static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// These tests treat a panel as open when its x scale is above 0 and closed when it is 0,
	/// because the game shows and hides its panels by scale.
	/// </summary>
	protected static float ScaleX(string path) => Find(path).transform.localScale.x;

	protected static string TextOf(string path) => Find<Text>(path).text;

	// The wheel's letters in alphabetical order.
	protected static string WheelLetters
	{
		get
		{
			Transform origin = Find("InputCanvas/Origin").transform;
			// Each letter slot keeps its Text on its first child. Sorting makes the result
			// independent of the shuffle, e.g. level 3 reads "AELPT" whatever the order on screen.
			return string.Concat(Enumerable.Range(0, origin.childCount).Select(i => origin.GetChild(i).GetChild(0).GetComponent<Text>().text).OrderBy(l => l));
		}
	}

	// The wheel letters (their indices) that spell the word, each letter used once.
	protected static List<int> LetterIndices(string word)
	{
		Transform origin = Find("InputCanvas/Origin").transform;
		List<int> used = new List<int>();
		// For each character, the lowest slot not taken yet whose text matches is chosen, so a
		// repeated letter takes two different slots. First throws when no free slot matches, which
		// fails the test on a word the wheel cannot spell.
		foreach (char c in word)
		{
			used.Add(Enumerable.Range(0, origin.childCount).First(i => !used.Contains(i)
				&& origin.GetChild(i).GetChild(0).GetComponent<Text>().text == c.ToString()));
		}
		return used;
	}

	// Drags a finger over the wheel letters that spell the word (the wheel is shuffled, so its order is read first).
	protected string Spell(string word)
	{
		List<int> used = LetterIndices(word);
		// The drag is "down" on the first letter, "over" on each following one in spelling order,
		// then "up". An empty word gives no index, and used[0] throws.
		List<string> lines = new List<string> { "down InputCanvas/Origin/" + used[0] };
		lines.AddRange(used.Skip(1).Select(i => "over InputCanvas/Origin/" + i));
		lines.Add("up");
		// Returns only what these drag commands and the game printed, as Play gives the output
		// from its own start.
		return Play(lines.ToArray());
	}

	// Spells every word of the grid that is not found yet, in the grid's order.
	protected void SolveAll()
	{
		// ToList copies the blocks first, so any change the game makes to its list while words are
		// found does not disturb the loop.
		foreach (WordBlock block in Game.wordBlocks.ToList())
		{
			if (!block.isDone)
			{
				Spell(block.currentWord);
				// A second after each word lets its find play out before the next drag starts.
				Play("wait 1");
			}
		}
	}

	// The grid cells the player sees (the crossings' duplicates are moved out of the grid).
	protected static CellObject[] Cells => Find("Canvas/Dot").GetComponentsInChildren<CellObject>();

	// The letter the player sees on a grid cell: the cover of a found word over it, or its own letter once a hint
	// opened it; "" while it is empty.
	protected static string Seen(CellObject cell)
	{
		Transform grid = cell.transform.parent;
		for (int i = 0; i < grid.childCount; i++)
		{
			Transform cover = grid.GetChild(i);
			// A cover counts only when it is active, has a positive x scale and sits within 0.01
			// units of the cell, so covers that are hidden, shrunk or over other cells are passed
			// over. The first such cover in sibling order is read.
			if (cover.name.StartsWith("CoverCell") && cover.gameObject.activeSelf && cover.localScale.x > 0
				&& Vector3.Distance(cover.position, cell.transform.position) < 0.01f)
			{
				return cover.GetChild(0).GetComponent<Text>().text;
			}
		}
		Transform own = cell.transform.GetChild(0);
		// The cell's own letter counts only above half scale, so a letter still growing in reads
		// as empty.
		return own.localScale.x > 0.5f ? own.GetComponent<Text>().text : "";
	}

	/// <summary>
	/// Empty cells add nothing, so a word with one hinted letter reads as that letter alone and not
	/// with gaps.
	/// </summary>
	protected static string SeenWord(WordBlock block) =>
		string.Concat(block.cellList.Select(c => Seen(c.GetComponent<CellObject>())));

	/// <summary>
	/// Counts cells and not letters of words, so a letter at a crossing of two words counts once.
	/// </summary>
	protected static int LettersShown => Cells.Count(c => Seen(c) != "");

	// The part of a tutorial text written so far (the rest is there in a transparent colour tag).
	protected static string Visible(string written) => written.Split("<color")[0];
}

/// <summary>
/// Each test seeds the player's prefs, starts a scene, waits for its animations and then drives it
/// only through commands, reading the result from the objects on screen and from PlayerPrefs.
/// </summary>
public class MainTests : MainSceneTest
{
	// ---- 5. Play a level -------------------------------------------------------------------------------

	[Fact]
	public void ALevelLaysOutItsWordsAndTheWheelFillsGridWordsKeepsExtraWordsShakesWrongOnesAndMixes()
	{
		Seed(3);
		// Marks the extra-words tutorial as seen, since at level 3 the first extra word would
		// otherwise open it over the grid.
		PlayerPrefs.SetInt("ExtraWordsTutorial", 1);
		Host.Start("Main");
		Play("wait 2");

		Assert.Equal("AELPT", WheelLetters);
		Assert.Equal(new[] { "LEAP", "PETAL", "PLATE", "TALE" }, Game.wordBlocks.Select(b => b.currentWord).OrderBy(w => w));
		// Nothing is shown before a word is found.
		Assert.Equal(0, LettersShown);

		WordBlock plate = Game.wordBlocks.First(b => b.currentWord == "PLATE");
		Spell("PLATE");
		Play("wait 1.5");
		Assert.Equal("PLATE", SeenWord(plate));
		Assert.Equal(5, LettersShown);
		Assert.False(Find<Image>("InputCanvas/TextBG").enabled);

		// PELT is not a grid word, so it is kept as an extra word: the counter rises to 1 and no
		// grid letter appears.
		Spell("PELT");
		Play("wait 1.5");
		Assert.Equal("1", TextOf("Canvas/OtherWords/Counter/Count"));
		Play("click Canvas/OtherWords", "wait 0.5");
		// The panel opens on both axes; the mask click below closes it by its y scale.
		Assert.True(ScaleX("Canvas/OtherWordsPanel") > 0 && Find("Canvas/OtherWordsPanel").transform.localScale.y > 0);
		Assert.Equal("PELT", TextOf("Canvas/OtherWordsPanel/Content/0/Text"));
		Play("click Canvas/OtherWordsMask", "wait 0.5");
		Assert.Equal(0, Find("Canvas/OtherWordsPanel").transform.localScale.y);
		Assert.Equal(5, LettersShown);

		// LPT is no word: it stays in the input box until the wait, then the box is cleared and
		// hidden with no count and no letter added.
		Spell("LPT");
		Assert.Equal("LPT", TextOf("InputCanvas/TextBG/Text"));
		Assert.True(Find<Image>("InputCanvas/TextBG").enabled);
		Play("wait 1");
		Assert.False(Find<Image>("InputCanvas/TextBG").enabled);
		Assert.Equal("", TextOf("InputCanvas/TextBG/Text"));
		Assert.Equal("1", TextOf("Canvas/OtherWords/Counter/Count"));
		Assert.Equal(5, LettersShown);

		// Mix moves the letters to each other's places around the wheel.
		Transform origin = Find("InputCanvas/Origin").transform;
		// Each letter's angle around the wheel's centre, in degrees from Atan2, in the range -180
		// to 180.
		Func<float[]> angles = () => Enumerable.Range(0, origin.childCount).Select(i => origin.GetChild(i).position - origin.position)
			.Select(d => (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI)).ToArray();
		float[] before = angles();
		Play("click Canvas/Mix", "wait 1.5");
		float[] after = angles();
		// At least one letter turned by more than 10 degrees, and every new angle lies within 2
		// degrees of some old one, so the letters only swapped places on the wheel.
		Assert.Contains(Enumerable.Range(0, before.Length), i => Turn(before[i], after[i]) > 10);
		Assert.All(after, a => Assert.Contains(before, b => Turn(a, b) < 2));
	}

	// The angle between two directions, in degrees.
	static float Turn(float a, float b) => Math.Abs((a - b + 540) % 360 - 180);

	// ---- 6. Hint ---------------------------------------------------------------------------------------

	[Fact]
	public void AHintCosts100GemsAndShowsTheLetterOfAnEmptyCellAndOpensTheStoreWhenGemsAreShort()
	{
		// 100 gems buy exactly one hint, so the second click below has nothing to pay with.
		Seed(3, gems: 100);
		Host.Start("Main");
		// The finger goes down on the hint button, away from the wheel, and is lifted.
		Play("wait 2", "down Canvas/Copy", "up", "click Canvas/Copy", "wait 1.5");

		CellObject[] shown = Cells.Where(c => Seen(c) != "").ToArray();
		Assert.Single(shown);
		// The one open cell shows its own letter, so the hint opened a true letter and not a
		// cover.
		Assert.Equal(shown[0].text, Seen(shown[0]));
		Assert.Equal("0", TextOf("Canvas/ShopButton/GemCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal(0, ScaleX("StorePanel/Store"));

		// With 0 gems the hint opens the store, opens no letter and takes nothing.
		Play("click Canvas/Copy", "wait 1");
		Assert.True(ScaleX("StorePanel/Store") > 0);
		Assert.Equal(1, LettersShown);
		Assert.Equal(0, PlayerPrefs.GetInt("GemCount"));
	}

	// ---- 7. Auto-solve ---------------------------------------------------------------------------------

	[Fact]
	public void AutoSolveCosts300GemsAndFillsTheFirstUnsolvedWordAndOpensTheStoreWhenGemsAreShort()
	{
		// 300 gems pay for exactly one auto-solve.
		Seed(3, gems: 300);
		Host.Start("Main");
		Play("wait 2");
		List<WordBlock> blocks = Game.wordBlocks;
		// The first word is found by hand, so the auto-solve has to fill blocks[1], the first word
		// still unsolved.
		Spell(blocks[0].currentWord);
		Play("wait 1", "click Canvas/AutoSolve", "wait 1.5");

		Assert.Equal(blocks[1].currentWord, SeenWord(blocks[1]));
		// Shown letters are exactly the cells of the two words, a shared crossing counted once.
		Assert.Equal(Cells.Count(c => blocks[0].cellList.Contains(c.gameObject) || blocks[1].cellList.Contains(c.gameObject)), LettersShown);
		Assert.Equal("0", TextOf("Canvas/ShopButton/GemCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal(0, ScaleX("StorePanel/Store"));

		int shown = LettersShown;
		Play("click Canvas/AutoSolve", "wait 1");
		Assert.True(ScaleX("StorePanel/Store") > 0);
		Assert.Equal(shown, LettersShown);
	}

	// ---- 8. Finish a level -----------------------------------------------------------------------------

	[Theory]
	[InlineData(0, 501)]
	[InlineData(1, 502)]
	public void FinishingALevelOpensTheFinishPanelCountsTheLevelTurnsExtraWordsIntoGemsAndGoesOn(int pro, int gems)
	{
		Seed(0);
		// Marks the draw tutorial as done so level 0 plays without it.
		PlayerPrefs.SetInt("TutorialStateDraw", 1);
		PlayerPrefs.SetInt("Pro", pro);
		Host.Start("Main");
		Play("wait 2");
		// OPT is one extra word. The gems expected from the start of 500 are 501 without Pro and
		// 502 with Pro 1, so it is worth 1 gem, or 2 for Pro.
		Spell("OPT");
		Play("wait 1");
		SolveAll();
		Play("wait 5");

		Assert.True(ScaleX("Canvas/LevelFinishPanel") > 0);
		Assert.Equal("Beginning", TextOf("Canvas/LevelFinishPanel/StageName"));
		// One of the six levels of the first package is done.
		Assert.Equal("1/6", TextOf("Canvas/LevelFinishPanel/InnerLevels"));
		Assert.Equal(1, PlayerPrefs.GetInt("LastSubmittedLevel"));
		Assert.Equal(gems, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal(gems.ToString(), TextOf("Canvas/ShopButton/GemCount"));

		Play("click Canvas/LevelFinishPanel/Resume", "wait 2");
		Assert.Equal("Main", Scene);
		// LastSubmittedLevel is now 1 and the label reads Level-2, so the label counts levels from
		// one.
		Assert.Equal("Level-2", TextOf("Canvas/LevelText"));
		Assert.Equal(0, ScaleX("Canvas/LevelFinishPanel"));
	}

	[Fact]
	public void FinishingTheLastLevelLeadsToTheGameFinishPanel()
	{
		// Level 17 is the last of the 18 levels.
		Seed(17, gems: 0);
		Host.Start("Main");
		Play("wait 2");
		SolveAll();
		Play("wait 5");
		Assert.Equal(18, PlayerPrefs.GetInt("LastSubmittedLevel"));
		// The game finish panel waits until the level finish panel is resumed.
		Assert.Equal(0, ScaleX("Canvas/GameFinishPanel"));

		Play("click Canvas/LevelFinishPanel/Resume", "wait 1");
		Assert.True(ScaleX("Canvas/GameFinishPanel") > 0);
		Assert.Empty(Cells);
		Play("click Canvas/GameFinishPanel/Menu", "wait 1.5");
		Assert.Equal("Menu", Scene);
	}

	// ---- 9. Save and restore ---------------------------------------------------------------------------

	[Theory]
	[InlineData("pause", "Main")]
	[InlineData("quit", "Main")]
	[InlineData("key Escape", "Menu")]
	public void LeavingALevelSavesItsWordsHintsAndExtraWordsAndReopeningItRestoresThem(string leave, string scene)
	{
		// Two found words, one hint and the extra-words tutorial skipped leave a known state to
		// save.
		Seed(3);
		PlayerPrefs.SetInt("ExtraWordsTutorial", 1);
		Host.Start("Main");
		Play("wait 2");
		Spell("PLATE");
		Play("wait 1");
		Spell("PELT");
		Play("wait 1", "click Canvas/Copy", "wait 1.5");
		// The hinted cell is the only one that shows a letter without being part of a found word.
		CellObject hinted = Cells.Single(c => !c.fullFilled && Seen(c) != "");
		Vector3 hintedAt = hinted.transform.position;

		// Pausing and quitting leave the Main scene loaded; Escape goes back to the Menu, and in
		// each case the level is saved.
		Play(leave, "wait 1.5");
		Assert.Equal(scene, Scene);
		Assert.Equal("PLATE", PlayerPrefs.GetString("MainWord"));
		Assert.Equal("PLATE", PlayerPrefs.GetString("SolvedWords"));
		Assert.Equal("PELT", PlayerPrefs.GetString("OtherWords"));
		// Exactly one saved hint entry, between the '-' separators, equals "1".
		Assert.Single(PlayerPrefs.GetString("CopyCharacters").Split('-'), "1");

		// The scene restarts on the same prefs, so only what was saved can bring the state back.
		Host.Start("Main");
		Play("wait 2");
		Assert.Equal("PLATE", SeenWord(Game.wordBlocks.First(b => b.currentWord == "PLATE")));
		CellObject[] extra = Cells.Where(c => !c.fullFilled && Seen(c) != "").ToArray();
		Assert.Single(extra);
		Assert.Equal(hintedAt, extra[0].transform.position);
		// 6 = the 5 letters of PLATE plus the hinted cell, and the gem text reads 400 = 500 - 100
		// for the hint.
		Assert.Equal(6, LettersShown);
		Assert.Equal("1", TextOf("Canvas/OtherWords/Counter/Count"));
		Assert.Equal("400", TextOf("Canvas/ShopButton/GemCount"));
	}

	// ---- 10. Tutorials ---------------------------------------------------------------------------------

	[Fact]
	public void TheDrawTutorialOfLevel0WritesItsTextLetterByLetterAndEndsWhenEveryWordIsFound()
	{
		Seed(0);
		Host.Start("Main");
		// 1.6 s lands while the tutorial text is still being written, so only a proper beginning
		// of it shows.
		Play("wait 1.6");
		Assert.True(Find("DrawTutorialCanvas").activeSelf);
		Assert.True(Find("InputCanvas/GuideHand").activeSelf);
		const string text = "Join the letters without lifting your finger to write a word.";
		string written = Visible(TextOf("DrawTutorialCanvas/Stage"));
		Assert.True(written.Length > 0 && written.Length < text.Length && text.StartsWith(written), written);
		Play("wait 3");
		Assert.Equal(text, Visible(TextOf("DrawTutorialCanvas/Stage")));

		List<WordBlock> blocks = Game.wordBlocks;
		Spell(blocks[0].currentWord);
		Play("wait 1.5");
		// The tutorial stays on after the first word and is marked done only after the second,
		// when its guide hand goes away.
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialStateDraw"));
		Assert.True(Find("InputCanvas/GuideHand").activeSelf);
		Spell(blocks[1].currentWord);
		Play("wait 1.5");
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialStateDraw"));
		Assert.False(Find("InputCanvas/GuideHand").activeSelf);
	}

	[Theory]
	[InlineData(1, "Copy", "HintTutorialCanvas", "TutorialStateHint", "When you are stuck, the hint button opens the letter of an empty cell.")]
	[InlineData(2, "AutoSolve", "AutoSolveTutorialCanvas", "TutorialStateAutoSolve", "This button solves a whole word for you.")]
	public void TheHintAndAutoSolveTutorialsGiveTheirFirstUseFree(int level, string button, string canvas, string key, string text)
	{
		Seed(level);
		Host.Start("Main");
		// Five seconds give the tutorial time to open and write its whole text.
		Play("wait 5");
		Assert.True(Find(canvas).activeSelf);
		Assert.Equal(text, Visible(TextOf(canvas + "/Stage")));
		Assert.True(ScaleX("Canvas/" + button) > 0);

		Play("click Canvas/" + button, "wait 1.5");
		Assert.False(Find(canvas).activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		Assert.True(LettersShown > 0);
		// The gems stay at 500: the first use in the tutorial costs nothing.
		Assert.Equal("500", TextOf("Canvas/ShopButton/GemCount"));
		Assert.Equal(500, PlayerPrefs.GetInt("GemCount"));
	}

	[Theory]
	[InlineData(2, "HEAT", false)]
	[InlineData(3, "PELT", true)]
	public void TheFirstExtraWordAfterLevel2OpensTheExtraWordsTutorialOnce(int level, string extraWord, bool opens)
	{
		Seed(level);
		// Marks the auto-solve tutorial as seen so that at level 2 it does not cover the
		// extra-words panel.
		PlayerPrefs.SetInt("TutorialStateAutoSolve", 1);
		Host.Start("Main");
		Play("wait 2");
		Spell(extraWord);
		Play("wait 1");
		Assert.Equal("1", TextOf("Canvas/OtherWords/Counter/Count"));
		Assert.Equal(opens, ScaleX("Canvas/ExtraWordsTutorialPanel") > 0);
		// At level 2 the extra word counts but opens no tutorial; at level 3 it opens it and marks
		// it as shown.
		Assert.Equal(opens ? 1 : 0, PlayerPrefs.GetInt("ExtraWordsTutorial"));
		if (opens)
		{
			Play("click Canvas/ExtraWordsTutorialPanel/Close", "wait 0.5");
			Assert.Equal(0, ScaleX("Canvas/ExtraWordsTutorialPanel"));
		}
	}

	[Fact]
	public void TheDailyPuzzleTutorialClosesOnATapAfterThreeSeconds()
	{
		Seed(3);
		// A static flag turns on daily mode; the next test's Relaunch puts it back as at start.
		GameController.isDailyPuzzleModeActive = true;
		Host.Start("Main");
		Play("wait 2");
		Assert.True(Find("DailyPuzzleTutorialCanvas").activeSelf);
		Assert.StartsWith(Visible(TextOf("DailyPuzzleTutorialCanvas/Stage")), "Find the word with the heart, collect hearts and open the gifts.");
		// A tap two seconds in leaves the tutorial open; after 1.5 s more the same tap closes it.
		Play("click DailyPuzzleTutorialCanvas/Image");
		Assert.True(Find("DailyPuzzleTutorialCanvas").activeSelf);

		Play("wait 1.5", "click DailyPuzzleTutorialCanvas/Image");
		Assert.False(Find("DailyPuzzleTutorialCanvas").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialDailyPuzzle"));
	}

	// ---- 11. Daily puzzle ------------------------------------------------------------------------------

	[Fact]
	public void TheDailyPuzzleCollectsAHeartPerHeartWordFillsTheHeartBarOpensAGiftAndLocksUntilTomorrow()
	{
		Seed(3);
		PlayerPrefs.SetInt("TutorialDailyPuzzle", 1);
		// 18 hearts are already collected, so the bar and total below add this puzzle's hearts to
		// 18.
		PlayerPrefs.SetInt("TotalHeartCount", 18);
		Host.Start("Menu");
		Play("wait 0.5", "click Canvas/DailyPuzzle", "wait 2");
		Assert.Equal("Main", Scene);
		DailyPuzzleModeController daily = Find<DailyPuzzleModeController>("Main Camera");

		// Exactly one cell carries the heart, drawn as its second child and visible.
		CellObject hearted = Cells.Single(c => c.isHeartAttached);
		Assert.Equal(2, hearted.transform.childCount);
		Assert.True(hearted.transform.GetChild(1).localScale.x > 0);
		Assert.Contains(hearted.gameObject, Game.wordBlocks.First(b => b.currentWord == daily.wordThatHeartAttached).cellList);
		Assert.Equal("0", TextOf("Canvas/HeartCountWrapper/HeartPivot/HeartCount"));

		int hearts = 0;
		// Each turn spells the word that carries the heart at that moment, and the counter must
		// show one more heart per word found.
		while (Game.wordBlocks.Any(b => !b.isDone))
		{
			Spell(daily.wordThatHeartAttached);
			Play("wait 1");
			hearts++;
			Assert.Equal(hearts.ToString(), TextOf("Canvas/HeartCountWrapper/HeartPivot/HeartCount"));
		}
		Play("wait 6");

		Assert.True(ScaleX("Canvas/DailyPuzzleFinishPanel") > 0);
		Assert.Equal((18 + hearts).ToString(), TextOf("Canvas/DailyPuzzleFinishPanel/TotalHearts"));
		// The bar fills to the total over 100, e.g. 18 + 3 hearts gives 0.21.
		Assert.Equal((18 + hearts) / 100f, Find<Image>("Canvas/DailyPuzzleFinishPanel/HeartBar").fillAmount, 3);
		Assert.Equal("+50", TextOf("Canvas/DailyPuzzleFinishPanel/Gift/GiftCount"));
		// 550 = 500 + the 50-gem gift.
		Assert.Equal(550, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal(18 + hearts, PlayerPrefs.GetInt("TotalHeartCount"));

		Play("click Canvas/DailyPuzzleFinishPanel/Resume", "wait 1");
		Assert.Equal("Menu", Scene);
		// The daily puzzle button is locked once it is finished.
		Assert.False(Find<Button>("Canvas/DailyPuzzle").interactable);
	}

	// ---- 12. Ramadan and holiday events ----------------------------------------------------------------

	[Theory]
	[InlineData("PlayRamadanPuzzle", "RamadanPuzzleIndex", "Ramazan")]
	[InlineData("PlayEventPuzzle", "EventPuzzleIndex", "Bayram")]
	public void FinishingTheLastEventPuzzleFillsTheProgressBarAndGives250Gems(string play, string indexKey, string eventName)
	{
		Seed(3, turkish: true);
		// Index 2 makes this puzzle the last of three, shown as 3/3.
		PlayerPrefs.SetInt(indexKey, 2);
		Host.Start("Menu");
		Play("wait 0.5", "call Main Camera MenuController." + play, "wait 2");
		Assert.Equal(eventName + " Özel 3/3", TextOf("Canvas/RamadanTitle/Text"));
		Assert.False(Find<Text>("Canvas/LevelText").enabled);

		SolveAll();
		Play("wait 4");
		Assert.True(ScaleX("Canvas/RamadanLevelFinishPanel") > 0);
		Assert.Equal("3/3", TextOf("Canvas/RamadanLevelFinishPanel/InnerLevels"));
		Assert.Equal(1f, Find<Image>("Canvas/RamadanLevelFinishPanel/FilledBar").fillAmount, 3);
		Assert.Equal(3, PlayerPrefs.GetInt(indexKey));
		// Finishing the level alone gives no gems; the 250 come on Resume, 500 + 250 = 750.
		Assert.Equal(500, PlayerPrefs.GetInt("GemCount"));

		Play("click Canvas/RamadanLevelFinishPanel/Resume", "wait 1");
		Assert.True(ScaleX("Canvas/RamadanGameFinishPanel") > 0);
		Assert.StartsWith(eventName + " özel", TextOf("Canvas/RamadanGameFinishPanel/CompleteText"));
		Assert.Equal(750, PlayerPrefs.GetInt("GemCount"));
		// An event puzzle does not move the saved main level.
		Assert.Equal(3, PlayerPrefs.GetInt("LastSubmittedLevel"));
	}

	// ---- 13. Advantage offer ---------------------------------------------------------------------------

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void After50LevelsTheAdvantageOfferOpensWithATwoDayCountdownAtMostTwice(int offeredBefore, bool offered)
	{
		Seed(3);
		// 50 levels without the advantage pack meet the offer's threshold, and the counter of
		// earlier offers decides whether it opens.
		PlayerPrefs.SetInt("SubmittedLevelCountWithoutAdvantagePack", 50);
		PlayerPrefs.SetInt("AdvantagePackCounter", offeredBefore);
		Host.Start("Main");
		Play("wait 1");

		Assert.Equal(offered, ScaleX("StorePanel/AdvantagePanel") > 0);
		// An offer resets the level count to 0 and adds one to the counter; no offer leaves both
		// as they were.
		Assert.Equal(offered ? 0 : 50, PlayerPrefs.GetInt("SubmittedLevelCountWithoutAdvantagePack"));
		Assert.Equal(offered ? offeredBefore + 1 : offeredBefore, PlayerPrefs.GetInt("AdvantagePackCounter"));
		if (offered)
		{
			// After a second the two-day timer reads 47:59:xx in the panel and again on the
			// store's package.
			Assert.StartsWith("47:59:", TextOf("StorePanel/AdvantagePanel/PackageTimerBasic"));
			Play("click StorePanel/AdvantagePanel/Close", "click Canvas/ShopButton", "wait 1");
			Assert.Equal(0, ScaleX("StorePanel/AdvantagePanel"));
			Assert.True(ScaleX("StorePanel/Store") > 0);
			Assert.True(Find("StorePanel/Store/AdvantagePackage").activeSelf);
			Assert.StartsWith("47:59:", TextOf("StorePanel/Store/AdvantagePackage/Timer"));
		}
	}

	// ---- 14. Ads and rate-us ---------------------------------------------------------------------------

	[Fact]
	public void WithoutAnAdTheRewardButtonStaysLockedAndLevel15AsksForARatingThatGives100Gems()
	{
		Seed(14);
		Host.Start("Main");
		Play("wait 3");
		// No ad is loaded, so the reward button stays locked before and after the level.
		Assert.False(Find<Button>("Canvas/RewardAd").interactable);
		Assert.False(Find<Canvas>("RateUsCanvas").enabled);

		SolveAll();
		Play("wait 5");
		// Finishing level 14 saves 15, the level that opens the rate-us panel.
		Assert.Equal(15, PlayerPrefs.GetInt("LastSubmittedLevel"));
		Assert.False(Find<Button>("Canvas/RewardAd").interactable);
		Assert.True(Find<Canvas>("RateUsCanvas").enabled);
		Assert.True(ScaleX("RateUsCanvas/RateUsPanel") > 0);

		// Opening the store page is printed and not done, so the captured output shows the OpenURL
		// call.
		string output = Play("click RateUsCanvas/RateUsPanel/Stars/Star3", "click RateUsCanvas/RateUsPanel/Rate", "wait 1");
		Assert.Contains("OpenURL market://", output);
		Assert.Equal(0, ScaleX("RateUsCanvas/RateUsPanel"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		// 600 = 500 + the 100-gem reward for rating.
		Assert.Equal(600, PlayerPrefs.GetInt("GemCount"));
		Assert.Equal("600", TextOf("Canvas/ShopButton/GemCount"));
	}
}

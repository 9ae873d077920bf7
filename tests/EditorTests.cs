// The level editor (scene "LevelEditor"): the words a main word spells, selecting and saving levels per
// category, editing a saved level, and the repeat counts of the words across the saved levels.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : GameTest
{
	const string KaplanWords = "kalan kapan alan kalp plan ala ana kal kan kap nal pak";

	[Fact]
	public void EditorSavesASelectedLevelPerCategoryAndReopensItForEditing()
	{
		Host.Start("LevelEditor");
		Play("wait 0.1", "type Canvas/InputField kaplan", "click Canvas/Find");
		AssertListedLongestFirst(KaplanWords, Labels().Keys);

		Play("click " + WordButton("kalan"), "click " + WordButton("kal"), "click " + WordButton("kan"));
		Assert.Equal(new[] { "kal", "kalan", "kan" }, Selected());

		Play("click Canvas/Save");
		Assert.Equal("1 kaplan (3)", Row(0));
		Assert.Equal("{\"wordListObjects\":[{\"index\":1,\"mainWord\":\"kaplan\",\"wordList\":[\"kalan\",\"kal\",\"kan\"]}]}",
			File.ReadAllText(Path.Combine(dataPath, "Caylak.json")));
		Assert.Empty(Labels());

		// The saved level's words now carry their repeat count.
		Play("type Canvas/InputField kandil", "click Canvas/Find");
		Assert.Equal("kal (1)", Labels()["kal"]);
		Assert.Equal("ilan", Labels()["ilan"]);

		// Clicking the saved row brings its main word and its words back, selected.
		Play("click Canvas/WordList/0");
		Assert.Equal("kaplan", Find<InputField>("Canvas/InputField").text);
		Assert.Equal("1", Find<Text>("Canvas/Repeat").text);
		Assert.Equal(new[] { "kal", "kalan", "kan" }, Selected());

		// Another category reloads the editor with that category's (no) levels; its saves go to its own file.
		Play("pick Canvas/Categories 1", "wait 0.2");
		Assert.Equal("Amator", Find<Dropdown>("Canvas/Categories").captionText.text);
		Assert.Equal(0, Find("Canvas/WordList").transform.childCount);
		Play("type Canvas/InputField kalp", "click Canvas/Find");
		Play("click " + WordButton("kap"), "click Canvas/Save");
		Assert.Equal("{\"wordListObjects\":[{\"index\":1,\"mainWord\":\"kalp\",\"wordList\":[\"kap\"]}]}",
			File.ReadAllText(Path.Combine(dataPath, "Amator.json")));

		Play("pick Canvas/Categories 0", "wait 0.2");
		Assert.Equal("Caylak", Find<Dropdown>("Canvas/Categories").captionText.text);
		Assert.Equal(1, Find("Canvas/WordList").transform.childCount);
		Assert.Equal("1 kaplan (3)", Row(0));
	}

	// A word is listed when each of its letters, repeats counted, is taken from a letter of the main word (the
	// main word itself is not listed); HasSetCheck follows the same rule (and accepts the main word itself).
	[Theory]
	[InlineData("kaplan", KaplanWords)]
	[InlineData("kalp", "kal kap pak")]
	[InlineData("balık", "akıl alık bak bal kal kıl")]
	[InlineData("kaşık", "akış aşık kaş kış")]
	public void EditorListsTheWordsSpelledFromTheMainWordsLetters(string main, string expected)
	{
		Host.Start("LevelEditor");
		Play("wait 0.1", "type Canvas/InputField " + main, "click Canvas/Find");
		AssertListedLongestFirst(expected, Labels().Keys);

		HasSetCheck check = new GameObject("Check").AddComponent<HasSetCheck>();
		string[] dictionary = Resources.Load<TextAsset>("Dictionary/TR_Dictionary").text
			.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(expected.Split(' ').OrderBy(w => w, System.StringComparer.Ordinal),
			dictionary.Where(word => check.CanBeMadeFrom(word, main) && word != main).OrderBy(w => w, System.StringComparer.Ordinal));
		Assert.True(check.CanBeMadeFrom(main, main));
	}

	// Counts come from the saved levels of every category of the dropdown (main words and word lists), not from
	// other files; a word in no level shows no count; a save counts again.
	[Fact]
	public void RepeatCountsCoverEveryCategoryAndFollowASave()
	{
		Seed("Caylak", "{\"wordListObjects\":[{\"index\":1,\"mainWord\":\"kaplan\",\"wordList\":[\"kalan\",\"kal\"]}]}");
		Seed("Usta", "{\"wordListObjects\":[{\"index\":1,\"mainWord\":\"kalp\",\"wordList\":[\"kal\",\"kap\"]}]}");
		Seed("Other", "{\"wordListObjects\":[{\"index\":1,\"mainWord\":\"kaplan\",\"wordList\":[\"kan\",\"nal\"]}]}");
		Host.Start("LevelEditor");
		Play("wait 0.1", "type Canvas/InputField kaplan", "click Canvas/Find");
		Assert.Equal("1", Find<Text>("Canvas/Repeat").text);
		Dictionary<string, string> labels = Labels();
		Assert.Equal(new[] { "kalan (1)", "kal (2)", "kalp (1)", "kap (1)", "kan", "nal" },
			new[] { labels["kalan"], labels["kal"], labels["kalp"], labels["kap"], labels["kan"], labels["nal"] });
		// The more a word repeats, the redder its button: two repeats take 0.4 off green and blue.
		Assert.Equal(0.6f, Find<Image>(WordButton("kal")).color.g, 3);
		Assert.Equal(Color.white, Find<Image>(WordButton("kan")).color);

		Play("click " + WordButton("kan"), "click Canvas/Save", "type Canvas/InputField kaplan", "click Canvas/Find");
		Assert.Equal("2", Find<Text>("Canvas/Repeat").text);
		Assert.Equal("kan (1)", Labels()["kan"]);
		Assert.Equal("kal (2)", Labels()["kal"]);
	}

	void Seed(string category, string json) => File.WriteAllText(Path.Combine(dataPath, category + ".json"), json);

	// The shown word buttons: word -> label (the word and, when used in saved levels, its count).
	static Dictionary<string, string> Labels()
	{
		Dictionary<string, string> labels = new Dictionary<string, string>();
		Transform panel = Find("Canvas/OtherWords").transform;
		for (int i = 0; i < panel.childCount; i++)
		{
			if (!panel.GetChild(i).gameObject.activeSelf) continue;
			string label = panel.GetChild(i).GetChild(0).GetComponent<Text>().text;
			labels.Add(label.Split(' ')[0], label);
		}
		return labels;
	}

	static string WordButton(string word) => "Canvas/OtherWords/" + Labels().Keys.ToList().IndexOf(word);

	// The words whose buttons are shown selected (green), in alphabetical order.
	static string[] Selected()
	{
		Transform panel = Find("Canvas/OtherWords").transform;
		return Labels().Keys.Where((word, i) => panel.GetChild(i).GetComponent<Image>().color == Color.green)
			.OrderBy(w => w, System.StringComparer.Ordinal).ToArray();
	}

	static string Row(int index)
	{
		Transform row = Find("Canvas/WordList").transform.GetChild(index);
		return row.Find("Index").GetComponent<Text>().text + " " + row.Find("MainWord").GetComponent<Text>().text + " "
			+ row.Find("WordCount").GetComponent<Text>().text;
	}

	// The same words, longest first (words of one length in any order).
	static void AssertListedLongestFirst(string expected, IEnumerable<string> listed)
	{
		List<string> words = listed.ToList();
		Assert.Equal(expected.Split(' ').OrderBy(w => w, System.StringComparer.Ordinal),
			words.OrderBy(w => w, System.StringComparer.Ordinal));
		for (int i = 1; i < words.Count; i++) Assert.True(words[i - 1].Length >= words[i].Length, string.Join(" ", words));
	}
}

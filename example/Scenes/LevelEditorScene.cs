// The level editor scene (the example's name "LevelEditor"): "Editor" holds DictionaryParser and
// DictionaryChecker. Under "Canvas": the category dropdown "Categories" (a new choice reloads the scene), the
// main word's "InputField", the "Find" button, the repeat count "Repeat" of the main word, the word buttons
// "OtherWords/0..15" (each with a "Text" child: a word and its repeat count), "Save", the saved levels
// "WordList" (clones of "Prefabs/WordListObject": "Index", "MainWord", "WordCount"; a click edits the level)
// and "Path" (the folder where each category's levels are saved as <category>.json).
using UnityEngine;
using UnityEngine.UI;

public static class LevelEditorScene
{
	// The level categories; the first one is the editor's default ("Category" in PlayerPrefs).
	public static readonly string[] Categories = { "Caylak", "Amator", "Usta", "Uzman" };

	// Word buttons in the pool under "OtherWords" (the longest words of a main word fill them).
	const int WordButtons = 16;

	public static void Build()
	{
		Make.Camera();

		// Inactive holder of the prefab that the editor clones without activating the clones.
		GameObject prefabs = Make.Obj("Prefabs", null);
		prefabs.SetActive(false);

		GameObject editor = Make.Obj("Editor", null, typeof(DictionaryParser), typeof(DictionaryChecker));
		DictionaryParser parser = editor.GetComponent<DictionaryParser>();
		editor.GetComponent<DictionaryChecker>().dictionaryParser = parser;

		Transform canvas = Make.Canvas().transform;

		At(Make.Text("Path", canvas).transform, 0f, -4.6f);
		At(Make.Text("Title", canvas, "Category").transform, -1.5f, 4.5f);

		// The category dropdown: its caption shows the chosen category; a change reloads the scene.
		GameObject dropdownObj = Make.UI("Categories", canvas, typeof(Image), typeof(Dropdown));
		At(dropdownObj.transform, 1f, 4.5f);
		Dropdown dropdown = dropdownObj.GetComponent<Dropdown>();
		foreach (string category in Categories)
		{
			dropdown.options.Add(new Dropdown.OptionData(category));
		}
		dropdown.captionText = Make.Text("Label", dropdownObj.transform, Categories[0]);
		dropdown.onValueChanged.AddListener(value => parser.ChangeCategory());
		parser.categoriesDropdown = dropdown;

		// The main word, its Find button and how often it is used in the saved levels.
		GameObject inputObj = Make.UI("InputField", canvas, typeof(Image), typeof(InputField));
		At(inputObj.transform, -1f, 3.6f);
		InputField input = inputObj.GetComponent<InputField>();
		parser.inputField = input;
		At(Make.Button("Find", canvas, () => parser.Find(), "Find").transform, 1f, 3.6f);
		At(Make.Text("Repeat", canvas, "0").transform, 2f, 3.6f);

		// The word buttons, inactive until a main word fills them.
		GameObject otherWords = Make.UI("OtherWords", canvas);
		At(otherWords.transform, 0f, 0.5f);
		for (int i = 0; i < WordButtons; i++)
		{
			Button b = Make.Button("Word", otherWords.transform, null, "");
			At(b.transform, i % 2 == 0 ? -1f : 1f, 2.5f - (i / 2) * 0.6f);
			b.gameObject.SetActive(false);
		}
		parser.otherWordsPanel = otherWords.transform;

		At(Make.Button("Save", canvas, () => parser.SaveWordListObject(), "Save").transform, 0f, -2.5f);

		// The saved levels of the category: one row a level.
		GameObject wordList = Make.UI("WordList", canvas);
		At(wordList.transform, 0f, -3.5f);
		parser.wordListContentPanel = wordList.transform;

		GameObject row = Make.UI("WordListObject", prefabs.transform, typeof(Image), typeof(Button));
		Make.Text("Index", row.transform);
		Make.Text("MainWord", row.transform);
		Make.Text("WordCount", row.transform);
		parser.wordListObjectPrefab = row;
	}

	static void At(Transform t, float x, float y)
	{
		t.localPosition = new Vector3(x, y, 0f);
	}
}

/*
 * Runs a word-level editor. It loads a line-separated word list from Resources, finds every listed
 * word that can be spelled from the typed word's letters, and shows them longest first on a fixed
 * pool of child buttons under otherWordsPanel. Clicking those buttons toggles a selection, and
 * saving turns it into a WordListObject holding the level index, the typed word and the chosen
 * words. Saved objects appear as buttons in wordListContentPanel, and clicking one reloads its
 * word and reselects its words for editing. Levels are stored per category through Storage, and
 * changing the category reloads the scene so that Awake reads the new one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DictionaryParser : MonoBehaviour
{
    public InputField inputField;
    public List<string> innerStringList;
    string[] wordListArray;
    public TextAsset textAsset;
    public List<Button> selectedWordButtons;
    public Transform otherWordsPanel;

    /// <summary>
    /// Each word is both key and value; it serves only as a membership test for the typed word.
    /// </summary>
    public Dictionary<string, string> wordList = new Dictionary<string, string>();

    public WordListObjectData wordListData;
    public List<WordListObject> wordListObjects;
    public Transform wordListContentPanel;
    public GameObject wordListObjectPrefab;

    public Dropdown categoriesDropdown;
    /// <summary>
    /// Static, so the value persists across scene reloads until Awake reads it again from
    /// PlayerPrefs.
    /// </summary>
    public static string category;
    public bool isEditMode = false;
    public static bool testMode;
    int counter = 0;
    public int levelIndex;
    Color cachedColor = new Color();
    public WordListObject currentWordListObject;

    private void Awake()
    {
        // Overwritten on every Awake, so the dictionary path below always uses this code.
        PlayerPrefs.SetString("LanguageCodeEditor", "TR");

        if (!PlayerPrefs.HasKey("Category"))
            PlayerPrefs.SetString("Category", "Caylak");

        category = PlayerPrefs.GetString("Category");

        SetCategory();
        levelIndex = 1;

        wordListObjects = new List<WordListObject>();
        innerStringList = new List<string>();
        selectedWordButtons = new List<Button>();

        wordListData = new WordListObjectData();

        // On success, the saved levels are rebuilt as buttons, and levelIndex moves past them.
        if (GetSavedData())
        {
            SetSavedLevels();
            // This shares the loaded list itself, so later additions also appear in
            // wordListData.wordListObjects.
            wordListObjects = wordListData.wordListObjects;

            if (GameObject.Find("Repeat"))
                GameObject.Find("Repeat").GetComponent<Text>().color = Color.red;
        }

        print("Words dictionary is loaded");
        // The resource path is "Dictionary/<code>_Dictionary". The `as` cast yields null when the
        // asset is missing or is not a TextAsset.
        textAsset = Resources.Load("Dictionary/" + PlayerPrefs.GetString("LanguageCodeEditor", "TR") + "_Dictionary") as TextAsset;
        // Splitting on both CR and LF with empty entries removed handles either line ending, e.g.
        // "ev\r\nel" gives ["ev", "el"]. Duplicate lines make the ToDictionary below throw.
        wordListArray = textAsset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        wordList = wordListArray.ToDictionary(s => s);
        print("File loaded as dictionary");

        if (GameObject.Find("Path"))
            GameObject.Find("Path").GetComponent<Text>().text = Application.persistentDataPath;
    }

    public void SetCategory()
    {
        // If no option text matches, the dropdown keeps its current value.
        for (int i = 0; i < categoriesDropdown.options.Count; i++)
        {
            if (categoriesDropdown.options[i].text == category)
            {
                categoriesDropdown.value = i;
                break;
            }
        }
    }

    public void ChangeCategory()
    {
        print(categoriesDropdown.captionText.text + " =? " + category);
        // Picking the category that is already active does nothing. Any other choice is stored and
        // the scene reloads 0.1 s later.
        if (categoriesDropdown.captionText.text != category)
        {
            PlayerPrefs.SetString("Category", categoriesDropdown.captionText.text);
            Invoke("RefreshScene", 0.1f);
        }
    }

    public void RefreshScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public bool GetSavedData()
    {
        wordListData = Storage.GetData(wordListData, category);

        // A null result counts as no saved data: an empty object replaces it and false is
        // returned.
        if (Equals(wordListData, null))
        {
            wordListData = new WordListObjectData();
            print("Error");
            return false;
        }
        else
        {
            print("Success");
            return true;
        }
    }

    public void SetSavedLevels()
    {
        print("Set Saved Levels");
        for (int i = 0; i < wordListData.wordListObjects.Count; i++)
        {
            print("Saved Level : " + wordListData.wordListObjects[i].mainWord);

            var wordListObject = wordListData.wordListObjects[i];
            // Each prefab instance is expected to have child Text objects named Index, MainWord
            // and WordCount.
            GameObject go = Instantiate(wordListObjectPrefab, wordListContentPanel);
            go.transform.Find("Index").GetComponent<Text>().text = wordListObject.index.ToString();
            go.transform.Find("MainWord").GetComponent<Text>().text = wordListObject.mainWord;
            go.transform.Find("WordCount").GetComponent<Text>().text = "(" + wordListObject.wordList.Count + ")";
            AddWordListButtonClick(go.GetComponent<Button>(), wordListObject);
        }

        // The next new level follows the saved ones, e.g. 3 saved levels give levelIndex 4.
        levelIndex = wordListData.wordListObjects.Count + 1;
    }

    public void Find()
    {
        // Only a word present in the dictionary fills the panel. Its count from DictionaryChecker
        // is shown in the Repeat text.
        if (wordList.ContainsKey(inputField.text))
        {
            FindSubSets(inputField.text);
            GameObject.Find("Repeat").GetComponent<Text>().text = DictionaryChecker.instance.GetInAllTexts(inputField.text).ToString();
        }
        else
            print("Kelime yok");
    }

    public void FindSubSets(string mainString)
    {
        innerStringList.Clear();
        for (int i = 0; i < wordListArray.Length; i++)
            CanBeMadeFrom(wordListArray[i], mainString);

        // Sorts by descending length. List.Sort is unstable, so words of equal length have no
        // fixed order.
        innerStringList.Sort((x, y) => y.Length.CompareTo(x.Length));
        RefreshOtherWordsPanel();
    }

    /// <summary>
    /// Adds word when every one of its letters can be taken from letters, with each letter used at
    /// most once. Longer words and the exact same string are skipped, but other anagrams of equal
    /// length are kept.
    /// </summary>
    public void CanBeMadeFrom(string word, string letters)
    {
        if (word.Length > letters.Length)
            return;
        if (word == letters)
            return;

        // Select is lazy and its lambda captures the parameter letters, so each IndexOf runs on
        // the string after earlier removals. E.g. word "aa" with letters "ab": the first 'a' is
        // found at 0 and letters becomes "b"; the second 'a' then gives -1, so the word is
        // rejected.
        foreach (var c in word.Select(c => letters.IndexOf(c, 0)))
        {
            if (c == -1)
                return;
            letters = letters.Remove(c, 1);
        }
        innerStringList.Add(word);
    }

    Color GetButtonColor(string tempWord)
    {
        var repetitionOfThisWord = DictionaryChecker.instance.GetInAllTexts(tempWord);
        // The count is capped at 5 and scaled to 0..1, fading the color from white at 0 to pure
        // red at 5 or more. E.g. 2 gives 0.4 and the color (1, 0.6, 0.6).
        var colorAmount = Mathf.Min(5, repetitionOfThisWord) / 5f;
        cachedColor.r = 1f;
        cachedColor.g = 1 - colorAmount;
        cachedColor.b = 1 - colorAmount;
        cachedColor.a = 1f;
        return cachedColor;

    }

    public void RefreshOtherWordsPanel()
    {
        // Clearing the selection before recoloring returns the active buttons to their count
        // colors.
        selectedWordButtons.Clear();
        SetSelectedWordButtonsState();

        for (int i = 0;
            i < otherWordsPanel.childCount;
            i++)
        {
            // Removing listeners stops click handlers from stacking each time the panel is
            // refilled.
            otherWordsPanel.GetChild(i).gameObject.SetActive(false);
            otherWordsPanel.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
        }

        // Words beyond the number of pooled buttons are not shown.
        int panelChildCount = Math.Min(innerStringList.Count, otherWordsPanel.childCount);

        for (int i = 0; i < panelChildCount; i++)
        {
            otherWordsPanel.GetChild(i).gameObject.SetActive(true);
            var repetitionOfThisWord = DictionaryChecker.instance.GetInAllTexts(innerStringList[i]);
            // The " (n)" suffix is added only for nonzero counts. Later code recovers the word
            // with Split(' ')[0].
            if (repetitionOfThisWord == 0)
                otherWordsPanel.GetChild(i).GetChild(0).GetComponent<Text>().text = innerStringList[i];
            else
                otherWordsPanel.GetChild(i).GetChild(0).GetComponent<Text>().text = innerStringList[i] + " (" + repetitionOfThisWord + ")";

            var but = otherWordsPanel.GetChild(i).GetComponent<Button>();
            but.GetComponent<Image>().color = GetButtonColor(innerStringList[i]);
            AddClickEvent(but);
        }

        if (isEditMode)
        {
            selectedWordButtons.Clear();
        }
    }

    public void AddClickEvent(Button b)
    {
        // The delegate captures this button, so a click toggles the button that was pressed.
        b.onClick.AddListener(delegate () { ButtonClickEvent(b); });
    }

    public void ButtonClickEvent(Button b)
    {
        if (selectedWordButtons.Contains(b))
            selectedWordButtons.Remove(b);
        else
            selectedWordButtons.Add(b);

        SetSelectedWordButtonsState();
    }

    public void SetSelectedWordButtonsState()
    {
        // Active buttons are assumed to form a prefix of the children, as RefreshOtherWordsPanel
        // activates them from index 0, so the loop stops at the first inactive one.
        for (int i = 0; i < otherWordsPanel.childCount; i++)
        {
            if (otherWordsPanel.GetChild(i).gameObject.activeSelf)
            {
                var curButton = otherWordsPanel.GetChild(i).GetComponent<Button>();

                if (selectedWordButtons.Contains(curButton))
                    curButton.GetComponent<Image>().color = Color.green;
                else
                    curButton.GetComponent<Image>().color = GetButtonColor(curButton.transform.GetChild(0).GetComponent<Text>().text.Split(' ')[0]);
            }
            else
                break;
        }
    }

    public void CreateNewWordListObject()
    {
        {


            currentWordListObject = new WordListObject();
            currentWordListObject.index = levelIndex;
            currentWordListObject.mainWord = inputField.text;
            currentWordListObject.wordList.Clear();
            for (int i = 0; i < selectedWordButtons.Count; i++)
            {
                var tempWord = selectedWordButtons[i].transform.GetChild(0).GetComponent<Text>().text.Split(' ')[0];
                currentWordListObject.wordList.Add(tempWord);
            }

            // Adds the matching button to the saved-levels list in the UI.
            CreateNewWordListObjectButton();
        }
    }

    public void CreateNewWordListObjectButton()
    {
        GameObject go = Instantiate(wordListObjectPrefab, wordListContentPanel);
        go.transform.Find("Index").GetComponent<Text>().text = levelIndex.ToString();
        go.transform.Find("MainWord").GetComponent<Text>().text = currentWordListObject.mainWord;
        go.transform.Find("WordCount").GetComponent<Text>().text = "(" + currentWordListObject.wordList.Count + ")";
        AddWordListButtonClick(go.GetComponent<Button>(), currentWordListObject);
    }

    public void AddWordListButtonClick(Button b, WordListObject buttonWordListObject)
    {
        // The closure keeps a reference to the object, so later in-place edits are what a click
        // reloads.
        b.onClick.AddListener(delegate () { WordListButtonClickEvent(buttonWordListObject); });
    }

    /// <summary>
    /// Find rebuilds the panel for the stored word. The saved words are then reselected through
    /// their buttons' click handlers.
    /// </summary>
    public void WordListButtonClickEvent(WordListObject _targetWordListObject)
    {
        isEditMode = true;
        currentWordListObject = _targetWordListObject;
        inputField.text = currentWordListObject.mainWord;
        levelIndex = currentWordListObject.index;
        Find();
        ClickSelectedWordButtons(_targetWordListObject.wordList);
    }

    public void ClickSelectedWordButtons(List<string> _selectedWords)
    {
        for (int i = 0; i < otherWordsPanel.childCount; i++)
        {
            var curWord = otherWordsPanel.GetChild(i).GetChild(0).GetComponent<Text>().text.Split(' ')[0];
            if (_selectedWords.Contains(curWord))
            {
                print("OnClick: " + curWord);
                // Invoking onClick runs the listener from AddClickEvent, so the selection and
                // colors update as for a real click.
                otherWordsPanel.GetChild(i).GetComponent<Button>().onClick.Invoke();
            }
            else
            {
                print("OnClick ?? " + curWord);
            }
        }
    }

    public void SaveWordListObject()
    {
        // With nothing selected, no level data changes, but the UI reset and the save below still
        // run.
        if (selectedWordButtons.Count == 0)
        {
        }
        else if (levelIndex < wordListContentPanel.childCount + 1)
        {
            currentWordListObject.mainWord = inputField.text;
            currentWordListObject.wordList.Clear();
            for (int i = 0; i < selectedWordButtons.Count; i++)
            {
                var tempWord = selectedWordButtons[i].transform.GetChild(0).GetComponent<Text>().text.Split(' ')[0];
                currentWordListObject.wordList.Add(tempWord);
            }
        }
        else
        {
            print("CreateNewWordListObject");
            CreateNewWordListObject();
            wordListObjects.Add(currentWordListObject);
        }

        // Only an edited level's button needs its label refreshed. A new level's button was just
        // created.
        if (isEditMode)
            RefreshWordListObjectButton();

        // Returns to the next new-level index after any save or edit.
        levelIndex = wordListContentPanel.childCount + 1;
        ResetIU();
        isEditMode = false;
        CheckAndSave();
        DictionaryChecker.instance.ParseAllWords();
    }

    public void ResetIU()
    {
        innerStringList.Clear();
        RefreshOtherWordsPanel();
        inputField.text = string.Empty;
    }

    public void RefreshWordListObjectButton()
    {
        // levelIndex is 1-based and buttons are children in creation order, e.g. level 3 is child
        // 2.
        int index = (levelIndex - 1);
        wordListContentPanel.GetChild(index).transform.Find("MainWord").GetComponent<Text>().text = currentWordListObject.mainWord;
        wordListContentPanel.GetChild(index).transform.Find("WordCount").GetComponent<Text>().text = "(" + currentWordListObject.wordList.Count + ")";
    }

    public void OpenSavedWordListObject()
    {

    }

    void CheckAndSave()
    {
        // Writes only when at least one level exists, so an empty list never overwrites stored
        // data.
        if (wordListObjects.Count > 0)
        {
            wordListData.wordListObjects = wordListObjects;
            Storage.SaveData<WordListObjectData>(wordListData, category);
        }
    }

    private void OnDestroy()
    {
        // Also saves on destroy, which covers the scene reload started by a category change.
        if (wordListObjects.Count > 0)
        {
            wordListData.wordListObjects = wordListObjects;
            Storage.SaveData<WordListObjectData>(wordListData, category);
        }
    }
}

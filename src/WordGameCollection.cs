/*
 * Persistent singleton that loads the puzzle sets from JSON text assets under Resources into four
 * WordListObjectData lists. These hold the main levels, daily puzzles, Ramadan puzzles and holiday
 * event puzzles. Only the instance that wins in Awake loads anything, and only once. Every main
 * word and answer word is upper-cased with the culture code stored in PlayerPrefs. The Get methods
 * index straight into these lists, and NotificationCopyWord picks an unsolved answer of the saved
 * level for the hint notification.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Globalization;

public class WordGameCollection : MonoBehaviour
{
    public string[] packageNames;

    public static WordGameCollection instance;

    public WordListObjectData wordListData;
    /// <summary>
    /// Scratch holder that each loader reuses for freshly parsed JSON; its items are added to the
    /// target lists.
    /// </summary>
    private WordListObjectData wordListObjectDummy;

    public WordListObjectData dailyWordListData;
    public WordListObjectData ramadanWordListData;
    public WordListObjectData eventWordListData;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // A duplicate is only marked for destruction at this point, so this check keeps it from
        // loading the data a second time.
        if (instance == this)
        {
            wordListData = new WordListObjectData();
            dailyWordListData = new WordListObjectData();
            ramadanWordListData = new WordListObjectData();
            eventWordListData = new WordListObjectData();

            wordListObjectDummy = new WordListObjectData();

            // GetSavedData appends packages in packageNames order, which fixes the global level
            // index that GetWordGame uses.
            GetSavedData();
            GetDailyPuzzles();
            GetRamadanPuzzles();
            GetEventPuzzles();
        }
    }

    public string NotificationCopyWord()
    {
        var lastSubmittedLevel = PlayerPrefs.GetInt("LastSubmittedLevel");
        // The saved level counts across all packages, so it indexes the merged list directly. A
        // value past the end throws, and FirstCharNotification catches that.
        var dummyWordList = wordListData.wordListObjects[lastSubmittedLevel];

        List<string> fullWordList = new List<string>();
        fullWordList.Add(dummyWordList.mainWord);
        for (int i = 0; i < dummyWordList.wordList.Count; i++)
        {
            fullWordList.Add(dummyWordList.wordList[i]);
        }

        // Solved words are saved as one '-' separated string. A missing key yields an empty
        // string, which becomes a list holding only "".
        string[] splittedWords = PlayerPrefs.GetString("SolvedWords").Split('-');
        List<string> solvedWordList = new List<string>();

        for (int i = 0; i < splittedWords.Length; i++)
        {
            solvedWordList.Add(splittedWords[i]);
        }

        var selectedWord = string.Empty;

        // Candidates are tried in order, main word first, and the first unsolved one wins. With a
        // GameController on the main camera, a word must be absent from both its live
        // solvedWordList and the saved list. If that live list is null, nothing is selected.
        // Without a GameController, only the saved list is checked.
        for (int i = 0; i < fullWordList.Count; i++)
        {
            if (Camera.main.GetComponent<GameController>())
            {
                if (Camera.main.GetComponent<GameController>().solvedWordList != null && !Camera.main.GetComponent<GameController>().solvedWordList.Contains(fullWordList[i]) && !solvedWordList.Contains(fullWordList[i]))
                {
                    selectedWord = fullWordList[i];
                    break;
                }
            }
            else
            {
                if (!solvedWordList.Contains(fullWordList[i]))
                {
                    selectedWord = fullWordList[i];
                    break;
                }
            }
        }

        Debug.Log("Seçilmiş kopya kelime: " + selectedWord);

        // Returns an empty string when every word of the level is already solved.
        return selectedWord;
    }

    public void GetSavedData()
    {
        for (int i = 0; i < packageNames.Length; i++)
        {
            Debug.Log(packageNames[i]);
            // Path example: LanguageCode "EN" and package "Pack1" load Resources/Puzzles/EN/Pack1.
            // A missing asset is skipped.
            TextAsset data = Resources.Load("Puzzles/" + PlayerPrefs.GetString("LanguageCode", "TR") + "/" + packageNames[i], typeof(TextAsset)) as TextAsset;
            if (data)
            {
                Debug.Log(data.text);
                wordListObjectDummy = JsonUtility.FromJson<WordListObjectData>(data.text);

                for (int j = 0; j < wordListObjectDummy.wordListObjects.Count; j++)
                {
                    // ToUpper with the stored culture is culture-aware, so under the default tr-TR
                    // a lowercase 'i' becomes 'İ'.
                    wordListObjectDummy.wordListObjects[j].mainWord = wordListObjectDummy.wordListObjects[j].mainWord.ToUpper(
                        new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
                    );

                    for (int k = 0; k < wordListObjectDummy.wordListObjects[j].wordList.Count; k++)
                    {
                        wordListObjectDummy.wordListObjects[j].wordList[k] = wordListObjectDummy.wordListObjects[j].wordList[k].ToUpper(
                            new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
                        );
                    }
                    // Levels are appended, not replaced, so calling GetSavedData again would add
                    // every package a second time.
                    wordListData.wordListObjects.Add(wordListObjectDummy.wordListObjects[j]);
                }
            }
        }
    }

    public void GetDailyPuzzles()
    {
        // Daily puzzles come from the language folder. This loader and the two below expect their
        // asset to exist, since data.text is read directly.
        TextAsset data = Resources.Load("Puzzles/" + PlayerPrefs.GetString("LanguageCode", "TR") + "/DailyPuzzles", typeof(TextAsset)) as TextAsset;
        wordListObjectDummy = JsonUtility.FromJson<WordListObjectData>(data.text);

        for (int j = 0; j < wordListObjectDummy.wordListObjects.Count; j++)
        {
            wordListObjectDummy.wordListObjects[j].mainWord = wordListObjectDummy.wordListObjects[j].mainWord.ToUpper(
                new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
            );

            for (int k = 0; k < wordListObjectDummy.wordListObjects[j].wordList.Count; k++)
            {
                wordListObjectDummy.wordListObjects[j].wordList[k] = wordListObjectDummy.wordListObjects[j].wordList[k].ToUpper(
                    new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
                );
            }

            dailyWordListData.wordListObjects.Add(wordListObjectDummy.wordListObjects[j]);
        }

    }
    public void GetRamadanPuzzles()
    {
        // Ramadan and holiday sets are read from a fixed path that is the same for every language
        // code.
        TextAsset data = Resources.Load("Puzzles/Ramadan", typeof(TextAsset)) as TextAsset;
        wordListObjectDummy = JsonUtility.FromJson<WordListObjectData>(data.text);

        for (int j = 0; j < wordListObjectDummy.wordListObjects.Count; j++)
        {
            wordListObjectDummy.wordListObjects[j].mainWord = wordListObjectDummy.wordListObjects[j].mainWord.ToUpper(
                new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
            );

            for (int k = 0; k < wordListObjectDummy.wordListObjects[j].wordList.Count; k++)
            {
                wordListObjectDummy.wordListObjects[j].wordList[k] = wordListObjectDummy.wordListObjects[j].wordList[k].ToUpper(
                    new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
                );
            }

            ramadanWordListData.wordListObjects.Add(wordListObjectDummy.wordListObjects[j]);
        }

    }
    public void GetEventPuzzles()
    {
        TextAsset data = Resources.Load("Puzzles/Holiday", typeof(TextAsset)) as TextAsset;
        wordListObjectDummy = JsonUtility.FromJson<WordListObjectData>(data.text);

        for (int j = 0; j < wordListObjectDummy.wordListObjects.Count; j++)
        {
            wordListObjectDummy.wordListObjects[j].mainWord = wordListObjectDummy.wordListObjects[j].mainWord.ToUpper(
                new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
            );

            for (int k = 0; k < wordListObjectDummy.wordListObjects[j].wordList.Count; k++)
            {
                wordListObjectDummy.wordListObjects[j].wordList[k] = wordListObjectDummy.wordListObjects[j].wordList[k].ToUpper(
                    new CultureInfo(PlayerPrefs.GetString("CultureInfoCode", "tr-TR"))
                );
            }

            eventWordListData.wordListObjects.Add(wordListObjectDummy.wordListObjects[j]);
        }

    }

    /// <summary>
    /// The four getters index directly with no range check of their own. A levelIndex outside the
    /// list makes List&lt;T&gt; throw ArgumentOutOfRangeException.
    /// </summary>
    public WordListObject GetEventWordGame(int levelIndex)
    {
        return eventWordListData.wordListObjects[levelIndex];
    }

    public WordListObject GetRamadanWordGame(int levelIndex)
    {
        return ramadanWordListData.wordListObjects[levelIndex];
    }

    public WordListObject GetDailyWordGame(int levelIndex)
    {
        return dailyWordListData.wordListObjects[levelIndex];
    }

    public WordListObject GetWordGame(int levelIndex)
    {
        return wordListData.wordListObjects[levelIndex];
    }
}

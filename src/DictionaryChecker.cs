using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level editor helper: counts how often each word is used (as main word or in a word list) by
/// the saved levels of every category in the editor's dropdown.
/// </summary>
public class DictionaryChecker : MonoBehaviour
{
    public static DictionaryChecker instance;
    public DictionaryParser dictionaryParser;

    Dictionary<string, int> wordCounts = new Dictionary<string, int>();

    void Awake()
    {
        instance = this;
        if (!dictionaryParser)
            dictionaryParser = GetComponent<DictionaryParser>();
    }

    void Start()
    {
        ParseAllWords();
    }

    public void ParseAllWords()
    {
        wordCounts.Clear();
        for (int i = 0; i < dictionaryParser.categoriesDropdown.options.Count; i++)
        {
            WordListObjectData data = Storage.GetData(new WordListObjectData(), dictionaryParser.categoriesDropdown.options[i].text);
            for (int j = 0; j < data.wordListObjects.Count; j++)
            {
                AddWord(data.wordListObjects[j].mainWord);
                for (int k = 0; k < data.wordListObjects[j].wordList.Count; k++)
                {
                    AddWord(data.wordListObjects[j].wordList[k]);
                }
            }
        }
    }

    void AddWord(string word)
    {
        int count;
        wordCounts.TryGetValue(word, out count);
        wordCounts[word] = count + 1;
    }

    public int GetInAllTexts(string word)
    {
        int count;
        if (wordCounts.TryGetValue(word, out count))
            return count;
        return 0;
    }
}

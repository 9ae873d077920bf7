/*
 * Loads a line-per-word list for the language code stored in PlayerPrefs, TR if none is set, and
 * answers exact lookups against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class DictionaryController : MonoBehaviour
{
    public static DictionaryController instance;

    public Dictionary<string, string> wordList = new Dictionary<string, string>();
    private string[] wordListArray;
    public TextAsset textAsset;
    private void Start()
    {
        instance = this;
        textAsset = (TextAsset)Resources.Load("Dictionary/" + PlayerPrefs.GetString("LanguageCode", "TR") + "_Dictionary");

        wordListArray = textAsset.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

        Debug.Log(wordListArray.Length);
        // ToDictionary throws on a repeated line, so each word may appear only once; each key maps
        // to itself.
        wordList = wordListArray.ToDictionary(s => s);
    }

    public bool CheckWord(string key)
    {
        // Matches exact, case-sensitive text with the default comparer.
        return wordList.ContainsKey(key);
    }
}

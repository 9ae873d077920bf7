/*
 * Serializable data shapes for the puzzle JSON read with JsonUtility. A level holds its index,
 * main word and answer words, and a data object holds the level list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WordListObject
{
    public int index;
    public string mainWord;
    public List<string> wordList;

    /// <summary>
    /// The parameterless constructors start with empty lists, so new instances can be filled with
    /// Add straight away.
    /// </summary>
    public WordListObject()
    {
        wordList = new List<string>();
    }

    public WordListObject(int index, string mainWord, List<string> wordList)
    {
        this.index = index;
        this.mainWord = mainWord;
        this.wordList = wordList;
    }
}

[System.Serializable]
public class WordListObjectData
{
    public List<WordListObject> wordListObjects;

    public WordListObjectData()
    {
        wordListObjects = new List<WordListObject>();
    }

    public WordListObjectData(List<WordListObject> wordListObjects)
    {
        this.wordListObjects = wordListObjects;
    }
}

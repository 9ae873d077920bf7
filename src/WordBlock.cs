/*
 * Holds one word on the board together with the cell objects that make it up and a completion
 * flag. The constructors and AddCell fill cellList; coverList is created only by the parameterless
 * constructor.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class WordBlock : MonoBehaviour
{
    public string currentWord = string.Empty;
    public bool isDone = false;
    public List<GameObject> cellList;
    public List<GameObject> coverList;
    public WordBlock()
    {
        cellList = new List<GameObject>();
        coverList = new List<GameObject>();
        this.currentWord = string.Empty;
    }
    public WordBlock(string currentWord, List<GameObject> cellList)
    {
        this.currentWord = currentWord;
        this.cellList = cellList;
    }

    public void AddCell(GameObject targetCell)
    {
        this.cellList.Add(targetCell);
    }
}

/*
 * Builds the circular letter wheel of a word puzzle and reshuffles it on demand. StartEvents must
 * run first: it creates the lists and takes the InputController. The letters are then shuffled,
 * and one prefab per letter is spawned at origin and tweened out to evenly spaced points on a
 * circle. Each letter reports pointer entry to InputController.Touch with its spawn index. Mix
 * permutes the stored positions and flies every child of origin to its new point; the static
 * mixMode flag blocks further mixes for one second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Facebook.Unity;
using Fabric.Answers;

public class WordGameGenerator : MonoBehaviour
{
    private InputController inputController;
    public float diameter;
    public Transform origin;
    public GameObject wordPrefab;
    public List<Vector3> allPositions;
    public List<Vector3> positionList;
    public List<Transform> targetPositions;
    public string selectedWord;
    public string[] randomWordList;
    /// <summary>
    /// Because this is static, one pending mix blocks Mix on every WordGameGenerator until
    /// MixModeCancel or OnDestroy clears it.
    /// </summary>
    public static bool mixMode = false;

    public string[] alphabet = new string[] { "A", "B", "C", "Ç", "D", "E", "F", "G", "Ğ", "H", "I", "İ", "J", "K", "L", "M", "N", "O", "Ö", "P", "R", "S", "Ş", "T", "U", "Ü", "V", "Y", "Z" };

    public void StartEvents(string finalCharacters)
    {
        targetPositions = new List<Transform>();
        inputController = GetComponent<InputController>();
        allPositions = new List<Vector3>();
        positionList = new List<Vector3>();
        ShuffleSelectedWord(finalCharacters);
    }

    void ShuffleSelectedWord(string _selectedWord)
    {
        selectedWord = _selectedWord;

        List<string> selectedWordCharList = new List<string>();
        for (int i = 0; i < _selectedWord.Length; i++)
            selectedWordCharList.Add(selectedWord[i].ToString());

        selectedWordCharList.Shuffle();
        GenerateWords(selectedWordCharList);
    }

    void GenerateWords(List<string> selectedWordCharList)
    {
        Vector3 center = origin.position;
        // Integer division: 4 letters give 90 degrees, while 7 letters give 51, leaving a 3-degree
        // gap before the first letter. A list with no letters divides by zero.
        int angleStep = 360 / selectedWordCharList.Count;
        allPositions.Clear();
        float fontsizeFactor = 1.3f;

        // diameter is scaled in place, so each call on the same component shrinks it again. Six
        // letters keep both defaults, and more than six only shrink the letters.
        if (selectedWordCharList.Count == 3 || selectedWordCharList.Count == 4)
        {
            diameter *= 0.9f;
        }
        else if (selectedWordCharList.Count == 5)
        {
            diameter *= 0.95f;
        }
        else if (selectedWordCharList.Count > 6)
        {
            fontsizeFactor = 1.1f;
        }

        for (int i = 0; i < selectedWordCharList.Count; i++)
        {
            // Angle 0 is straight above center and angles grow clockwise, since x uses Sin and y
            // uses Cos. With 4 letters, they sit at top, right, bottom and left.
            var a = i * angleStep;
            var pos = RandomCircle(center, diameter, a);
            allPositions.Add(pos);
            GameObject obj = Instantiate(wordPrefab, origin.position, Quaternion.identity);
            obj.transform.SetParent(origin);
            obj.transform.GetChild(0).GetComponent<Text>().text = selectedWordCharList[i];

            EventTrigger trigger = obj.GetComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry() { eventID = EventTriggerType.PointerEnter };

            // Passing i through a parameter gives each listener its own copy. A lambda built here
            // would share the single loop variable, and every letter would report the final count.
            AddTriggerEvent(entry, trigger, i);

            obj.transform.localScale = Vector2.zero;
            // Letters grow from zero and fly out from origin over half a second, each starting 0.1
            // s after the previous one, so the fifth starts at 0.4 s.
            obj.transform.DOScale(1f * fontsizeFactor, .5f).SetDelay(0.1f * i);
            obj.transform.DOMove(pos, .5f).SetDelay(0.1f * i);
        }
    }

    void AddTriggerEvent(EventTrigger.Entry entry, EventTrigger trigger, int index)
    {
        entry.callback.AddListener((data) => { inputController.Touch(index); });
        trigger.triggers.Add(entry);
    }

    public void Mix()
    {
        if (!mixMode)
        {
            mixMode = true;
            targetPositions.Clear();
            inputController.RefreshCurrentText();
            positionList.Clear();

            for (int i = 0; i < allPositions.Count; i++)
                positionList.Add(allPositions[i]);

            positionList.Shuffle();

            // count is how many letters kept their slot, and the loop reshuffles until at least
            // one has moved. With a single letter every shuffle keeps it in place, so Mix needs
            // two or more letters.
            int count = 0;
            for (int i = 0; i < positionList.Count; i++)
            {
                if (positionList[i] == allPositions[i])
                    count++;
            }

            while (count == positionList.Count)
            {
                positionList.Shuffle();
                count = 0;
                for (int i = 0; i < positionList.Count; i++)
                {
                    if (positionList[i] == allPositions[i])
                        count++;
                }
            }
            allPositions.Clear();
            for (int i = 0; i < positionList.Count; i++)
                allPositions.Add(positionList[i]);

            // The wheel turns once round while its scale rises by 0.1 and returns. Meanwhile the
            // letters travel from the center to their new spots between 0.3 s and 0.8 s.
            origin.DORotate(Vector3.forward * 360f, 0.8f, RotateMode.Fast).SetRelative();
            origin.DOScale(Vector3.one * .1f, 0.4f).SetDelay(.2f).SetLoops(2, LoopType.Yoyo).SetRelative();
            // Child i takes allPositions[i]. The children are in spawn order, which matches the
            // order the positions were first stored in.
            for (int i = 0; i < origin.childCount; i++)
            {
                Vector3[] path = new Vector3[2];
                path[0] = origin.position;
                path[1] = allPositions[i];
                origin.GetChild(i).DOPath(path, 0.5f, PathType.Linear, PathMode.Full3D, 10)
                    .SetEase(Ease.Linear).SetDelay(0.3f);
            }

            // The flag is cleared after one second, once every tween above has finished.
            Invoke("MixModeCancel", 1f);


            // Reports a custom event to Fabric Answers each time a mix actually runs.
            Answers.LogCustom("Karıştır kullanıldı.");
        }
    }

    void MixModeCancel()
    {
        mixMode = false;
    }

    // A scene left within the second after Mix drops the pending MixModeCancel, so the flag is
    // released here.
    void OnDestroy()
    {
        mixMode = false;
    }

    /// <summary>
    /// Returns the point at distance radius and angle a degrees, measured clockwise from straight
    /// up; nothing here is random.
    /// </summary>
    Vector3 RandomCircle(Vector3 center, float radius, int a)
    {
        float ang = a;
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        pos.z = center.z;
        return pos;
    }


}

/*
 * On Start, logs whether word1 can be spelled from word2's letters, using each letter at most
 * once.
 */
using System.Linq;
using UnityEngine;

public class HasSetCheck : MonoBehaviour
{
    public string word1, word2;

    private void Start()
    {
        print(CanBeMadeFrom(word1, word2));
    }

    public bool CanBeMadeFrom(string word, string letters)
    {
        foreach (var c in word.Select(c => letters.IndexOf(c, 0)))
        {
            if (c == -1)
                return false;

            // Removing the matched letter stops it from counting twice, e.g. "aa" fails against
            // "ab".
            letters = letters.Remove(c, 1);
        }
        return true;
    }
}

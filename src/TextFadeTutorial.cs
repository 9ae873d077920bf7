/*
 * Types a localized phrase into a UI Text one character per tick, either plainly or with each
 * character fading in through rich-text color tags. Start loads message from LeanLocalization, so
 * Write should run after Start; Write resets all state and restarts the Slice coroutine. The part
 * of the phrase not yet shown is appended inside a fully transparent color tag, so the text keeps
 * its final layout while characters appear. In fade mode each character is stored as a tagged
 * part, and CheckAndMerge raises its alpha on every tick until the part is opaque and reduced to
 * the bare character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class TextFadeTutorial : MonoBehaviour
{
    public String localizedPhrase;
    public bool withFade;
    [Range(0.001f, 0.5f)] public float charSpeed;
    public String message;
    public String cloneMessage;

    public Text messageTextField;
    private List<String> messageParts;
    private StringBuilder colorBuilder;

    /// <summary>
    /// Index from which CheckMessageParts rechecks parts. CheckAndMerge raises it to the highest
    /// part that has turned fully opaque.
    /// </summary>
    public int charIndex;

    private StringBuilder allWord;

    /// <summary>
    /// Number of characters of message already added to messageParts. CheckMessageParts hides the
    /// rest of cloneMessage from this index on.
    /// </summary>
    public int activeCharIndex;

    private Color tempColor;
    private String hexaColor;

    private void Awake()
    {
        tempColor = messageTextField.color;
        charIndex = 0;
        messageParts = new List<String>();
        colorBuilder = new StringBuilder();
        allWord = new StringBuilder();
    }


    void Start()
    {
        message = Lean.Localization.LeanLocalization.GetTranslationText(localizedPhrase);
    }

    public void Write()
    {
        // Stopping first makes a second Write restart the typing instead of running two coroutines
        // over the same lists.
        StopAllCoroutines();
        charIndex = 0;
        activeCharIndex = 0;
        messageTextField.text = string.Empty;
        messageParts.Clear();
        colorBuilder.Remove(0, colorBuilder.Length);
        allWord.Remove(0, allWord.Length);
        cloneMessage = message;

        StartCoroutine(Slice());
    }

    IEnumerator Slice()
    {
        yield return new WaitForSeconds(0.3f);
        cloneMessage = message;
        activeCharIndex = 0;
        for (int i = 0; i < message.Length; i++)
        {
            // Delays are awaited only when timeScale is 1 or less. Above that, the loop adds
            // characters without yielding, so the whole phrase appears at once.
            if (Time.timeScale <= 1)
            {
                yield return new WaitForSeconds(charSpeed);
            }

            var currentCharPart = message[i].ToString();

            if (withFade)
            {
                // FloatToHexa also advances activeCharIndex, which the plain branch does by hand.
                messageParts.Add(FloatToHexa(currentCharPart)); //to hexa;
            }
            else
            {
                activeCharIndex++;
                messageParts.Add(currentCharPart);
            }

            CheckMessageParts();
        }

        if (withFade)
        {
            // These ten extra ticks add no characters. They keep fading the last characters, which
            // start at alpha 0 and gain 0.1 per tick.
            for (int i = 0; i < 10; i++)
            {
                if (Time.timeScale <= 1)
                {
                    yield return new WaitForSeconds(charSpeed);
                }

                CheckMessageParts();
            }
        }
    }

    void CheckMessageParts()
    {
        allWord.Remove(0, allWord.Length);

        String seperatedWord = string.Empty;

        for (int i = charIndex; i < messageParts.Count; i++)
        {
            messageParts[i] = CheckAndMerge(i, messageParts[i]);
        }

        seperatedWord = string.Concat(messageParts.ToArray());
        // Example: message "HELLO" with three characters added gives activeCharIndex 3, so "LO" is
        // appended as #FFFFFF00 text.
        String hiddenString = "<color=#FFFFFF00>" + cloneMessage.Substring(activeCharIndex, cloneMessage.Length - (activeCharIndex)) + "</color>";
        allWord.Append(seperatedWord).Append(hiddenString);
        messageTextField.text = allWord.ToString();
    }

    String CheckAndMerge(int index, String message)
    {
        // Tagged parts have the form <color=#RRGGBBAA>c</color>. Since "<color=#" is 8 characters,
        // Substring(8, 8) is the RGBA hex. Single characters are already opaque and are returned
        // unchanged.
        if (message.Length > 1)
        {
            ColorUtility.TryParseHtmlString("#" + message.Substring(8, 8), out tempColor);
        }
        else
        {
            return message;
        }

        if (tempColor.a < 1)
        {
            tempColor.a = Mathf.Min(tempColor.a + 0.1f, 1);
            hexaColor = ColorUtility.ToHtmlStringRGBA(tempColor);
            // Split('>')[1] is "c</color", so the closing '>' is added back.
            message = "<color=#" + hexaColor + ">" + message.Split('>')[1] + ">";
        }
        else
        {
            if (charIndex <= index)
            {
                charIndex = index;
            }

            // Once opaque, the tags are dropped and only the character is kept, so later calls
            // return it through the length-1 branch.
            message = message.Split('>')[1].Substring(0, 1);
        }

        return message;
    }

    String FloatToHexa(String innerText, bool isEmpty = false)
    {
        colorBuilder.Remove(0, colorBuilder.Length);
        colorBuilder.Append("<color=#");
        // White with zero alpha gives the hex FFFFFF00. isEmpty swaps in black with zero alpha and
        // does not count a character.
        var colorA = ColorUtility.ToHtmlStringRGBA(new Color(1, 1, 1, 0f));

        if (isEmpty)
        {
            colorA = ColorUtility.ToHtmlStringRGBA(new Color(0, 0, 0, 0f));
        }
        else
        {
            activeCharIndex++;
        }

        colorBuilder.Append(colorA);
        colorBuilder.Append(">");
        colorBuilder.Append(innerText);
        colorBuilder.Append("</color>");
        return colorBuilder.ToString();
    }

    public void Reset()
    {
        // Reloads the active scene by name, which discards this component's state along with the
        // rest of the scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}

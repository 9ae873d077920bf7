/*
 * Turns tile touches into an ordered selection path, draws it, and submits the spelled word when
 * the mouse button is released. Touch grows or trims the shared targetPositions list held by
 * WordGameGenerator. It then redraws the path line, rebuilds currentText from each tile's label
 * and restyles every tile. While the button is held, Update stretches a second line from the last
 * tile to the pointer. On release, CheckFinalWord passes words of two or more letters to
 * GameController.CheckWord and clears the path, shaking the label when the word is rejected.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text;
using TapticPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InputController : MonoBehaviour
{
    public GameController gameController;
    /// <summary>
    /// Gates both Touch and Update; Start sets it true and GameFinishForInputs clears it, which
    /// stops all further selection and submission.
    /// </summary>
    public bool isActive;

    private WordGameGenerator wordGameGenerator;

    public GameObject finalObject;
    public Image textBG;

    public Transform referanceObject;

    public LineRenderer lineRenderer;
    /// <summary>
    /// World position of the last selected tile, used as the anchor for the drag line. Vector3.zero
    /// also means no anchor, so a tile placed exactly at the world origin draws no drag line.
    /// </summary>
    private Vector3 startPosition;
    public LineRenderer lineRendererMouse;

    public Text currentTextUI;
    public string currentText;

    private StringBuilder builder;

    private Tween myTween;

    private void Start()
    {
        isActive = true;
        builder = new StringBuilder();
        wordGameGenerator = GetComponent<WordGameGenerator>();
    }

    /// <summary>
    /// index is a child index of wordGameGenerator.origin. The call is ignored while the static
    /// mixMode is on or input is inactive.
    /// </summary>
    public void Touch(int index)
    {
        if (!WordGameGenerator.mixMode && isActive)
        {
            if (!wordGameGenerator.targetPositions.Contains(wordGameGenerator.origin.GetChild(index)))
            {
                wordGameGenerator.targetPositions.Add(wordGameGenerator.origin.GetChild(index));
                TapticManager.Impact(ImpactFeedback.Light);

                if (SoundManager.instance)
                {
                    SoundManager.instance.PlayPopSound();
                }
            }
            else
            {
                int selectedIndex = wordGameGenerator.targetPositions.IndexOf(wordGameGenerator.origin.GetChild(index));
                // Touching an earlier tile cuts the path back to it. For example, in a path of 4
                // tiles, touching the second one (selectedIndex 1) drops the last 2 tiles and
                // lowers popSoundIndex by 2, floored at 0. Touching the last tile of a longer path
                // changes nothing.
                if (selectedIndex < wordGameGenerator.targetPositions.Count - 1)
                {
                    if (SoundManager.instance)
                    {
                        SoundManager.instance.popSoundIndex -= (wordGameGenerator.targetPositions.Count - (selectedIndex + 1));

                        if (SoundManager.instance.popSoundIndex < 0)
                        {
                            SoundManager.instance.popSoundIndex = 0;
                        }
                    }
                    
                    wordGameGenerator.targetPositions.RemoveRange(selectedIndex + 1, wordGameGenerator.targetPositions.Count - (selectedIndex + 1));
                }
                else if (selectedIndex == 0)
                {
                    // Touching the only tile in a single-tile path removes it.
                    wordGameGenerator.targetPositions.RemoveRange(selectedIndex, wordGameGenerator.targetPositions.Count - selectedIndex);
                }
            }

            // A path line needs at least two points, so with one tile or none the line is emptied
            // instead.
            if (wordGameGenerator.targetPositions.Count > 1)
            {
                SetTargetPositions();
            }
            else
            {
                SetTargetPositionsFree();
            }

            RefreshCurrentText();
            CheckSelectedObjects();

            // When the path has just become empty, startPosition keeps its old value until
            // RefreshObjects resets it.
            if (wordGameGenerator.targetPositions.Count > 0)
            {
                startPosition = wordGameGenerator.targetPositions[wordGameGenerator.targetPositions.Count - 1].position;
            }
        }   
    }

    /// <summary>
    /// Selected tiles fade in and get the active font colour; the others fade to alpha 0 with the
    /// passive colour. DOKill runs first so that a fade still running from an earlier touch cannot
    /// override the new one.
    /// </summary>
    public void CheckSelectedObjects()
    {
        for (int i = 0; i < wordGameGenerator.origin.childCount; i++)
        {
            Image img = wordGameGenerator.origin.GetChild(i).GetComponent<Image>();
            if (wordGameGenerator.targetPositions.Contains(wordGameGenerator.origin.GetChild(i)))
            {
                img.DOKill();
                img.DOFade(1f, 0.2f);
                img.enabled = true;
                wordGameGenerator.origin.GetChild(i).GetChild(0).GetComponent<Text>().color = GameController.fontColorActive;
            }
            else
            {
                img.DOKill();
                img.DOFade(0f, 0.2f);
                wordGameGenerator.origin.GetChild(i).GetChild(0).GetComponent<Text>().color = GameController.fontColorPassive;
            }
        }
    }

    public void RefreshCurrentText()
    {
        // Concatenates the first-child labels of the tiles in path order, so tiles C, A, T give
        // "CAT". An empty result also clears the path line and hides the text background.
        builder.Remove(0, builder.Length);
        for (int i = 0; i < wordGameGenerator.targetPositions.Count; i++)
        {
            builder.Append(wordGameGenerator.targetPositions[i].GetChild(0).GetComponent<Text>().text);
        }
        currentText = builder.ToString();

        if (currentText == string.Empty)
        {
            SetTargetPositionsFree();
        }

        currentTextUI.text = currentText;

        if (currentTextUI.text == string.Empty)
        {
            textBG.enabled = false;
        }
        else
        {
            textBG.enabled = true;
            currentTextUI.text = currentText;
        }
    }

    private void SetTargetPositions()
    {
        Vector3[] positions = new Vector3[wordGameGenerator.targetPositions.Count];

        for (int i = 0; i < wordGameGenerator.targetPositions.Count; i++)
        {
            positions[i] = wordGameGenerator.targetPositions[i].position;
        }

        // Only the first position is used here: the reference object's tweens are stopped and it
        // snaps to the first selected tile before the line is rebuilt.
        referanceObject.DOKill();
        referanceObject.position = positions[0];
        StartTween();
    }

    private void SetTargetPositionsFree()
    {
        lineRenderer.positionCount = 0;
    }

    private void StartTween()
    {
        Vector3[] points = new Vector3[wordGameGenerator.targetPositions.Count];

        for (int i = 0; i < wordGameGenerator.targetPositions.Count; i++)
        {
            points[i] = wordGameGenerator.targetPositions[i].position;
        }

        // positionCount is set to the array length so that no stale points from a longer earlier
        // path remain on the line.
        lineRenderer.positionCount = points.Length;
        SetLineRenderer(points);
    }

    private void SetLineRenderer(Vector3[] points)
    {
        lineRenderer.SetPositions(points);
    }

    public void SetLineRendererPosition()
    {
        if (startPosition != Vector3.zero)
        {
            lineRendererMouse.positionCount = 2;
            lineRendererMouse.SetPosition(0, startPosition);
            // The pointer is projected at the camera's near clip plane distance, which keeps the
            // end of the drag line in front of the camera.
            Vector3 input = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));

            lineRendererMouse.SetPosition(1, input);
        }
    }
    
    public void ResetLineRendererPosition()
    {
        startPosition = Vector3.zero;
        lineRendererMouse.positionCount = 0;
    }

    public void CheckFinalWord()
    {
        // Text shorter than two letters is never checked; it is only cleared.
        if (currentText.Length > 1)
        {
            if (gameController.CheckWord(currentText, wordGameGenerator.targetPositions))
            {
                RefreshObjects();
            }
            else
            {
                RefreshObjects(true);
            }

        }
        else
        {
            RefreshObjects();
        }
    }

    /// <summary>
    /// On rejection the path is cleared without calling RefreshCurrentText, so the wrong word stays
    /// on screen during the shake. ShakeTextBG blanks currentText, and CheckShakeState hides the
    /// label once the shake finishes.
    /// </summary>
    public void RefreshObjects(bool withShake = false)
    {
        if (withShake)
        {
            ShakeTextBG();
            wordGameGenerator.targetPositions.Clear();
        }
        else
        {
            wordGameGenerator.targetPositions.Clear();
            RefreshCurrentText();
        }

        CheckSelectedObjects();
        ResetLineRendererPosition();
    }

    public void GameFinishForInputs()
    {
        isActive = false;
    }

    private void ShakeTextBG()
    {
        SetTargetPositionsFree();

        textBG.transform.DOKill();
        // X is reset to 0 before each shake, so restarting the shake midway cannot shift the
        // background off its start.
        textBG.transform.localPosition = new Vector3(0, textBG.transform.localPosition.y, textBG.transform.localPosition.z);
        // A relative move of 0.2 with 4 yoyo loops of 0.08 s goes out and back twice in 0.32 s and
        // ends where it began.
        textBG.transform.DOMoveX(0.2f, 0.08f).SetRelative().SetLoops(4, LoopType.Yoyo).SetEase(Ease.InCubic).OnComplete(() => { CheckShakeState(); });

        currentText = string.Empty;
    }

    private void CheckShakeState()
    {
        // RefreshObjects has already emptied the drag line. It regains points only if a new tile
        // was touched during the shake, so the label is wiped only when no new word has started.
        if (lineRendererMouse.positionCount == 0)
        {
            currentTextUI.text = string.Empty;
            textBG.enabled = false;
        }
    }

    public void RestartWithDelay()
    {
        // Reloading the active scene rebuilds this controller and all of its state from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void Update()
    {
        if (isActive)
        {
            // Frames with the button held update the drag line; the release frame submits the word
            // and resets the pop sound sequence.
            if (Input.GetMouseButtonDown(0))
            {
                
            }
            else if (Input.GetMouseButton(0))
            {
                SetLineRendererPosition();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                CheckFinalWord();

                if (SoundManager.instance)
                {
                    SoundManager.instance.ResetPopSound();
                }
            }
        }
    }
}

/*
 * Builds and lays out the crossword for the current mode. Awake picks the puzzle index, seed and
 * background from PlayerPrefs and the static counters, and Start then runs GenerateCrossWords,
 * DrawGameTest and StartGame in that order. GenerateCrossWords seeds Unity's Random with seedValue
 * and greedily places words on shared letters over up to three runs. It keeps a run only when it
 * places more words than the best so far, within a size allowance, and reruns itself with the next
 * seed when too few words fit. DrawGameTest turns the chosen layout into pooled cells grouped into
 * word blocks, and Reposition centres and scales them through the Dot pivot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using DG.Tweening;

public class CrosswordsAlgorithm : MonoBehaviour
{
    //List of crosswords
    private List<CrossedWord> CrToShow = new List<CrossedWord>();
    /// <summary>
    /// Largest layout kept across seed retries; it is only updated when a run places fewer than 81%
    /// of the words, and bestCrossWordSize holds its word count.
    /// </summary>
    private List<CrossedWord> bestCrossWord = new List<CrossedWord>();

    public string[] packageNames;

    public int levelIndex;

    private GameController gameController;

    /// <summary>
    /// Seed for Unity's Random in GenerateCrossWords, so the same seed and word list replay the
    /// same random choices; retries raise it by one until it reaches 5.
    /// </summary>
    public int seedValue;
    public UnityEngine.GameObject tile;

    /// <summary>
    /// Parallel lists: entry i of cachedVectorList is a grid position and entry i of
    /// cachedGameObjectList is the cell that first claimed it, so crossing words share that cell.
    /// </summary>
    private List<Vector2> cachedVectorList;
    public List<GameObject> cachedGameObjectList;

    public int bestCrossWordSize;
    public string firstWord = string.Empty;

    public int saveNumb;

    public Transform ramadanTitleText;

    public Text levelIndexText, levelStageText;

    public Transform canvas;

    /// <summary>
    /// Static, so the background rotation carries on across scene reloads in the same run;
    /// SetRamadanBG, SetEventBG and the daily branch of Awake all write these.
    /// </summary>
    public static int bgIndex = 0;
    public static int innerBgIndex = 0;

    public Color temp;

    private void SetLevelIndexes()
    {
        if(LevelSystem.instance)
        {
            // Shows a 1-based number after the translated "Level" phrase, so levelIndex 4 ends in
            // "-5"; nothing is set when no LevelSystem instance exists.
            levelIndexText.text = LeanLocalization.GetTranslationText("Level") + "-" + (levelIndex + 1);
            levelStageText.text = LevelSystem.instance.levelData.packageName;
        }
    }

    /// <summary>
    /// Alternates sets by bgIndex parity: even steps take BG1 sprite 1, 2 or 4 and odd steps take
    /// BG2 sprite 3 or 5, chosen by innerBgIndex, which advances only after a BG2 step. Starting
    /// from zero, the sequence is BG1[1], BG2[3], BG1[2], BG2[5], BG1[4].
    /// </summary>
    public void SetRamadanBG()
    {
        Sprite[] ramadanBgs = null;

        int[] toBeRandom = new int[]{};

        bool isSpecial = false;
        if(bgIndex % 2 == 0)
        {
            ramadanBgs = Resources.LoadAll<Sprite>("BG1");
            toBeRandom = new int[]{1,2,4};
        }
        else
        {
            ramadanBgs = Resources.LoadAll<Sprite>("BG2");
            toBeRandom = new int[] { 3, 5 };
            isSpecial = true;
        }

        int i = toBeRandom[innerBgIndex % toBeRandom.Length];

        Sprite sprite = ramadanBgs[i];
        GameObject.Find("Bg_Image").GetComponent<SpriteRenderer>().sprite = sprite;
        GameObject.Find("Stars").gameObject.SetActive(false);
        if (isSpecial)
            innerBgIndex++;

        bgIndex++;
    }


    /// <summary>
    /// Cycles through the sprites in the Event folder with the shared innerBgIndex, one step per
    /// call.
    /// </summary>
    public void SetEventBG()
    {
        Sprite[] ramadanBgs = Resources.LoadAll<Sprite>("Event");

        int i = innerBgIndex % ramadanBgs.Length;

        Sprite sprite = ramadanBgs[i];
        GameObject.Find("Bg_Image").GetComponent<SpriteRenderer>().sprite = sprite;
        GameObject.Find("Stars").gameObject.SetActive(false);
        innerBgIndex++;
    }

    private void Awake()
    {
        // Seeds Unity's global Random from the tick count; GenerateCrossWords reseeds it with
        // seedValue before laying out words.
        Random.seed = System.Environment.TickCount;
        if (GameController.isRamadanModeActive)
        {
            levelIndexText.enabled = false;
            levelStageText.enabled = false;

            // The stored index wraps at the list size, so a stored 7 with 5 puzzles plays index 2.
            int puzzleIndex = PlayerPrefs.GetInt("RamadanPuzzleIndex");
            puzzleIndex %= WordGameCollection.instance.ramadanWordListData.wordListObjects.Count;
            levelIndex = puzzleIndex;

            ramadanTitleText.gameObject.SetActive(true);

            ramadanTitleText.DOScale(new Vector2(1, 1), 1).SetEase(Ease.OutBack);

            // The title counts from 1 and shows the puzzle number over the list size.
            ramadanTitleText.GetComponentInChildren<Text>().text = "Ramazan Özel " + (levelIndex + 1) + "/"+WordGameCollection.instance.ramadanWordListData.wordListObjects.Count;

            SetRamadanBG();

        }
        else if(GameController.isEventModeActive)
        {
            levelIndexText.enabled = false;
            levelStageText.enabled = false;

            int puzzleIndex = PlayerPrefs.GetInt("EventPuzzleIndex");
            puzzleIndex %= WordGameCollection.instance.eventWordListData.wordListObjects.Count;
            levelIndex = puzzleIndex;

            ramadanTitleText.gameObject.SetActive(true);

            ramadanTitleText.DOScale(new Vector2(1, 1), 1).SetEase(Ease.OutBack);

            ramadanTitleText.GetComponentInChildren<Text>().text = "Bayram Özel " + (levelIndex + 1) + "/"+WordGameCollection.instance.eventWordListData.wordListObjects.Count;

            SetEventBG();
        }
        else if (GameController.isDailyPuzzleModeActive)
        {
            levelIndexText.enabled = false;
            levelStageText.enabled = false;

            int dailyIndex = PlayerPrefs.GetInt("DailyPuzzleIndex");
            // The year and the day of the year, so only the same calendar day counts as today.
            int today = GameController.DayIndex();
            // A day other than the stored one advances the daily index by one, wrapping at the
            // list size, and deletes the saved progress keys so the new puzzle starts empty.
            if (today != PlayerPrefs.GetInt("LastPlayedDay"))
            {
                PlayerPrefs.SetInt("DailyPuzzleIndex", (PlayerPrefs.GetInt("DailyPuzzleIndex") + 1) % WordGameCollection.instance.dailyWordListData.wordListObjects.Count);
                dailyIndex = PlayerPrefs.GetInt("DailyPuzzleIndex");
                PlayerPrefs.DeleteKey("MainWordDaily");
                PlayerPrefs.DeleteKey("OtherWordsDaily");
                PlayerPrefs.DeleteKey("SolvedWordsDaily");
                PlayerPrefs.DeleteKey("CopyCharactersDaily");
                PlayerPrefs.DeleteKey("HeartIndex");
                PlayerPrefs.DeleteKey("HeartCount");
            }
            // Wraps a stored index that lies past the end of the list.
            dailyIndex %= WordGameCollection.instance.dailyWordListData.wordListObjects.Count;
            PlayerPrefs.SetInt("LastPlayedDay", today);
            levelIndex = dailyIndex;

            // Maps the puzzle onto 12 backgrounds, with 0-5 from BG1 and 6-11 from BG2; levelIndex
            // 20 gives bgIndex 8, group 1, so BG2 sprite 2.
            bgIndex = levelIndex % 12;
            int bgGroup = bgIndex / 6;
            int bgSpriteIndex = bgIndex - bgGroup * 6;
            Sprite[] dailyBgs = Resources.LoadAll<Sprite>("BG" + (bgGroup + 1));
            GameObject.Find("Bg_Image").GetComponent<SpriteRenderer>().sprite = dailyBgs[bgSpriteIndex];
            GameObject.Find("Stars").gameObject.SetActive(false);
        }
        else
        {
            levelIndex = PlayerPrefs.GetInt("LastSubmittedLevel");
            // Normal levels start from seed 1, so each level's layout repeats between plays; the
            // first level's fixed seed is 5 or more, so it also gets no seed retries in
            // GenerateCrossWords.
            seedValue = 1;
            GameObject.Find("Bg_Image").SetActive(false);
            if (levelIndex == 0)
                seedValue = 1038332091;

            SetLevelIndexes();
        }
        gameController = GetComponent<GameController>();
    }

    private void Start()
    {
        // A levelIndex past the last entry of wordListData shows the finish panel instead of a
        // puzzle.
        if (levelIndex + 1 > WordGameCollection.instance.wordListData.wordListObjects.Count)
        {
            gameController.SetGameFinishPanelState(true);
        }
        else
        {
            // The caches are created here, so DrawGameTest can only run after Start.
            cachedGameObjectList = new List<GameObject>();
            cachedVectorList = new List<Vector2>();
            GenerateCrossWords();
            DrawGameTest();
            // firstWord is filled by GenerateCrossWords with the main word.
            StartGame(firstWord);
        }
    }


    private void StartGame(string _firstWord)
    {
        GetComponent<WordGameGenerator>().StartEvents(_firstWord);
        GetComponent<GameController>().SetColors();
    }
    /// <summary>
    /// Finds the centre of the laid-out cells and stores the grid's world width and height for
    /// SetScaleCrosswordPuzzle. Positions come from cachedVectorList, so each shared square counts
    /// once, and tileslist must hold at least one tile.
    /// </summary>
    private Vector2 CalculateCrosswordBounds()
    {
        float maxX = 0.0f;
        float minX = 0.0f;
        float maxY = 0.0f;
        float minY = 0.0f;

        RectTransform rect = tileslist[0].GetComponent<RectTransform>();

        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);

        // GetWorldCorners orders bottom-left, top-left, top-right, bottom-right, so corners 1 to 2
        // span one tile's world width.
        float borderSize = (corners[2] - corners[1]).x;

        Debug.Log("Border: " + borderSize);

        for (int i = 0; i < cachedVectorList.Count; ++i)
        {
            if (i == 0)
            {
                maxX = cachedVectorList[i].x;
                minX = cachedVectorList[i].x;

                maxY = cachedVectorList[i].y;
                minY = cachedVectorList[i].y;

            }
            else
            {
                if (cachedVectorList[i].x > maxX)
                    maxX = cachedVectorList[i].x;
                if (cachedVectorList[i].x < minX)
                    minX = cachedVectorList[i].x;

                if (cachedVectorList[i].y > maxY)
                    maxY = cachedVectorList[i].y;
                if (cachedVectorList[i].y < minY)
                    minY = cachedVectorList[i].y;
            }

        }
        // Adds one tile width to the span between the outermost tile positions; positions 0 to 2
        // with 0.5-wide tiles give 2.5.
        gridSizeX = maxX - minX + borderSize;
        gridSizeY = maxY - minY + borderSize;

        Debug.Log("Grid SizeX :" + gridSizeX);

        Debug.Log("Grid SizeY :" + gridSizeY);

        // Midpoint of the bounding box; x from 0 to 3 gives 1.5.
        return new Vector2((maxX + minX) / 2, (maxY + minY) / 2);
    }

    /// <summary>
    /// Written by CalculateCrosswordBounds and read by SetScaleCrosswordPuzzle, so the bounds must
    /// be computed first; Reposition keeps that order.
    /// </summary>
    float gridSizeX = 0;
    float gridSizeY = 0;

    /// <summary>
    /// Fits the grid into the play area by scaling the pivot on its limiting axis, at most 2.3
    /// times. The width is twice the world x of the top-right screen corner, capped at 5.7 and then
    /// reduced by 0.3; the height is fixed at 4.77.
    /// </summary>
    private void SetScaleCrosswordPuzzle(Transform pivotTransform)
    {
        Vector2 screenResolution = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

        float screenSizeX = screenResolution.x * 2;

        screenSizeX = System.Math.Min(screenSizeX, 5.7f);

        screenSizeX -= 0.3f;

        float screenSizeY = 4.77f;

        Debug.Log("Screen size: " + screenResolution);


        // The larger grid-to-area ratio picks the axis that runs out first: a 3 by 2 grid in 5.4
        // by 4.77 gives 0.56 against 0.42, so width rules and the scale grows by 5.4/3 = 1.8.
        if (gridSizeX / screenSizeX > gridSizeY / screenSizeY)
        {
            float ratio = Mathf.Abs(gridSizeX);

            // A grid one unit wide would ask for 5.4, so the 2.3 cap limits how far small puzzles
            // grow.
            pivotTransform.localScale *= Mathf.Min(2.3f, screenSizeX / ratio);
        }
        else
        {
            float ratio = Mathf.Abs(gridSizeY);

            pivotTransform.localScale *= Mathf.Min(2.3f, screenSizeY / ratio);
        }
    }

    /// <summary>
    /// Places the Dot pivot at the grid centre and gathers all tiles under it. It then moves the
    /// pivot onto BackLabel, so the grid centre lands there, and scales it.
    /// </summary>
    public void Reposition()
    {
        Transform pivotTransform = GameObject.Find("Dot").transform;

        pivotTransform.position = CalculateCrosswordBounds();

        for (int i = 0; i < tileslist.Count; ++i)
        {
            // SetParent keeps world positions by default, so tiles stay put and then follow the
            // pivot as it moves and scales.
            tileslist[i].transform.SetParent(pivotTransform);
        }

        pivotTransform.transform.position = GameObject.Find("BackLabel").transform.position;

        SetScaleCrosswordPuzzle(pivotTransform);
    }

    /// <summary>
    /// Reads the current mode's puzzle with the main word first and tries up to three layouts: even
    /// runs use the words in reverse sort order and odd runs use a shuffle.
    /// </summary>
    public void GenerateCrossWords()
    {
        // Reseeding makes every Random call below follow seedValue.
        Random.InitState(seedValue);

        List<CrossedWord> cc = new List<CrossedWord>();
        WordListObject wordObject = null;
        if(GameController.isRamadanModeActive)
            wordObject = WordGameCollection.instance.GetRamadanWordGame(levelIndex);
        else if(GameController.isEventModeActive)
            wordObject = WordGameCollection.instance.GetEventWordGame(levelIndex);
        else if(GameController.isDailyPuzzleModeActive)
            wordObject = WordGameCollection.instance.GetDailyWordGame(levelIndex);
        else
            wordObject = WordGameCollection.instance.GetWordGame(levelIndex);
            
        string[] words = new string[wordObject.wordList.Count + 1];
        
        words[0] = wordObject.mainWord;
        for (int i = 1; i < wordObject.wordList.Count + 1; i++)
        {
            words[i] = wordObject.wordList[i-1];
        }

        firstWord = words[0];

        for (int i = 0; i < words.Length; ++i)
        {
            cc.Add(new CrossedWord(words[i], string.Empty));
        }

        List<CrossedWord> bestCross = new List<CrossedWord>();

        float bestCrossSize = float.MaxValue;
        int bestNumCrossed = 0;
        int bestNewX = 0;
        int bestNewY = 0;
        int numRuns = cc.Count;

        // Caps the runs at three; a puzzle with one or two words in all gets that many runs.
        numRuns = Mathf.Min(3, numRuns);

        for (int run = 0; run < numRuns; ++run)
        {
            List<CrossedWord> allCCWords = new List<CrossedWord>(cc);
            if (run % 2 == 1)
            {
                //Randomizing the list of words
                for (int i = allCCWords.Count - 1; i > 0; i--)
                {
                    int k = UnityEngine.Random.Range(0, i + 1);
                    CrossedWord value = allCCWords[k];
                    allCCWords[k] = allCCWords[i];
                    allCCWords[i] = value;
                }
            }
            else
			{
				allCCWords.Sort();
				allCCWords.Reverse();
			}
            List<CrossedWord> toReturn = new List<CrossedWord>();

            // The run's first word is placed as it is and anchors the grid; the bounds assume it
            // lies along x from 0.
            toReturn.Add(new CrossedWord(allCCWords[0]));
            allCCWords.RemoveAt(0);

            int minX = 0;
            int maxX = toReturn[0].Size - 1;
            int minY = 0;
            int maxY = 0;
            // Each failed try moves on to the next word, so the loop is capped at n² tries for n
            // remaining words; words that never fit are left out.
            int maxRuns = allCCWords.Count * allCCWords.Count;
            int runNum = 0;
            int nextWord = 0;
            while (allCCWords.Count != 0 && runNum < maxRuns)
            {
                runNum++;
                CrossedWord toAdd = new CrossedWord(allCCWords[nextWord]);
                bool found = false;

                Tile positionForStart = new Tile(0, 0);
                CrossedWord.Direction dirToPlace = CrossedWord.Direction.Horizontal;
                float bestScore = float.MaxValue;

                for (int j = 0; j < toReturn.Count; ++j)
                {
                    CrossedWord ccTmp = toReturn[j];
                    // The new word always crosses its anchor at right angles.
                    toAdd.WordDirection = ccTmp.WordDirection == CrossedWord.Direction.Horizontal ? CrossedWord.Direction.Vertical : CrossedWord.Direction.Horizontal;
                    // The array index i is used as the offset of the matching letter in toAdd, and
                    // the start is moved back by i so that letter lands on the shared square.
                    List<Tile>[] similarLetterTiles =  ccTmp.SimilarLetterTiles(toAdd);
                    for (int i = 0; i < similarLetterTiles.Length; ++i)
                    {
                        for (int k = 0; k < similarLetterTiles[i].Count; ++k)
                        {
                            Tile tmp = similarLetterTiles[i][k];

                            // Example: for a horizontal anchor with a match at (4,0) and i = 2,
                            // toAdd starts at (4,-2), which puts its third letter on that square.
                            if (ccTmp.WordDirection == CrossedWord.Direction.Horizontal)
                                toAdd.StartingPosition = new Tile(tmp.X, tmp.Y - i);
                            else
                                toAdd.StartingPosition = new Tile(tmp.X - i, tmp.Y);

                            int numCrossed = 0;
                            bool canBeAdded = true;

                            for (int j2 = 0; j2 < toReturn.Count && canBeAdded; ++j2)
                            {
                                // Every placed word must accept the spot: a positive value adds
                                // crossings, -1 rules the spot out, and other values change
                                // nothing.
                                int canAccept = toReturn[j2].CanAccept(toAdd);
                                if (canAccept > 0)
                                {
                                    numCrossed += canAccept;
                                }
                                else if (canAccept == -1)
                                {
                                    //doesn't fit can't place it here
                                    canBeAdded = false;
                                }
                            }

                            if (canBeAdded && numCrossed > 0)
                            {
                                // The lower score wins. Each crossing weighs 100 and a random 0 to
                                // 9 breaks ties, so two crossings (-200 to -191) always beat one
                                // (-100 to -91).
                                float score = -numCrossed;
                                score = Random.Range(0, 10) + score * 100;

                                if (score < bestScore)
                                {
                                    found = true;
                                    bestScore = score;
                                    positionForStart = toAdd.StartingPosition;
                                    dirToPlace = toAdd.WordDirection;
                                }
                            }
                        }
                    }
                }

                if (found)
                {
                    toAdd.StartingPosition = positionForStart;
                    toAdd.WordDirection = dirToPlace;
                    toReturn.Add(toAdd);

                    // Shuffles the placed words so the next search tries anchors in a new order;
                    // toReturn[0] is no longer necessarily the first word.
                    for (int j = toReturn.Count - 1; j > 0; j--)
                    {
                        int k = UnityEngine.Random.Range(0, j + 1);
                        CrossedWord value = toReturn[k];
                        toReturn[k] = toReturn[j];
                        toReturn[j] = value;
                    }

                    // Grows the bounding box: a horizontal word extends X by Size - 1 and a
                    // vertical one extends Y.
                    minX = Mathf.Min(minX, toAdd.StartingPosition.X);
                    minY = Mathf.Min(minY, toAdd.StartingPosition.Y);
                    maxX = Mathf.Max(maxX, toAdd.WordDirection == CrossedWord.Direction.Horizontal ? toAdd.StartingPosition.X + toAdd.Size - 1 : toAdd.StartingPosition.X);
                    maxY = Mathf.Max(maxY, toAdd.WordDirection == CrossedWord.Direction.Vertical ? toAdd.StartingPosition.Y + toAdd.Size - 1 : toAdd.StartingPosition.Y);

                    allCCWords.RemoveAt(nextWord);
                    if (allCCWords.Count > 0)
                    {
                        // Keeps nextWord in range after the removal; the same slot now holds the
                        // following word.
                        nextWord %= allCCWords.Count;
                    }
                }
                else
                {
                    //check next one
                    nextWord = (nextWord + 1) % (allCCWords.Count);
                }
            }

            // This is the diagonal of the bounding box, not its area: spans of 4 and 3 give 5.
            float areaOfGrid = Mathf.Sqrt((float)((maxX - minX) * (maxX - minX) + (maxY - minY) * (maxY - minY)));
            int numWordsUsed = toReturn.Count;
            Debug.Log("CrosswordCheck");
            // A run replaces the best only if it places more words, with 4 units of diagonal
            // allowed per extra word; the first run always wins against float.MaxValue.
            // bestNumCrossed holds a word count.
            if (areaOfGrid - (numWordsUsed - bestNumCrossed) * 4 < bestCrossSize && bestNumCrossed < numWordsUsed)
            {
                bestCross = toReturn;
                bestCrossSize = areaOfGrid;
                bestNumCrossed = numWordsUsed;
                bestNewX = minX;
                bestNewY = minY;
            }
        }
        Debug.Log(bestCross.Count + "/" + cc.Count + " size: " + bestCrossSize);

        // Shifts x so the leftmost column is 0 and flips y so the top row is 0 and lower rows go
        // negative, which matches DrawGameTest drawing vertical words downward. With minY -2, y -2
        // becomes 0 and y 3 becomes -5.
        for (int i = 0; i < bestCross.Count; ++i)
        {
            bestCross[i].StartingPosition.X -= bestNewX;
            bestCross[i].StartingPosition.Y = -bestCross[i].StartingPosition.Y + bestNewY;
        }

        CrToShow = bestCross;

        // Placing under 81% of the words counts as a failure: 6 of 8 (0.75) retries with the next
        // seed, while 7 of 8 (0.875) is accepted. Once the seed reaches 5, the largest failed
        // layout is shown.
        if ((float)bestCross.Count / (float)cc.Count < 0.81f)
        {
            if (bestCross.Count > bestCrossWordSize)
            {
                bestCrossWordSize = bestCross.Count;
                bestCrossWord = bestCross;
            }
            if (seedValue < 5)
            {
                seedValue += 1;
                // Reruns the whole method with the next seed, which replaces CrToShow again.
                GenerateCrossWords();
            }
            else
            {
                CrToShow = bestCrossWord;
                Debug.Log("MAX ERROR > Best CrossWord");
            }
        }
        else
        {
            Debug.Log("Deneme Sayısı: " + seedValue);
        }
    }

    List<GameObject> tileslist = new List<GameObject>();
    /// <summary>
    /// Turns CrToShow into cells 0.5 world units apart, builds one WordBlock per word and registers
    /// the blocks with the GameController. Tiles from any earlier draw are destroyed first.
    /// </summary>
    public void DrawGameTest()
    {
        float size = .5f;

        cachedGameObjectList.Clear();
        cachedVectorList.Clear();
        gameController.wordBlocks.Clear();

        foreach (GameObject child in tileslist)
        {
            Destroy(child);
        }
        tileslist.Clear();

        foreach (CrossedWord crossedWord in CrToShow)
        {
            WordBlock wordBlock = new WordBlock();
            wordBlock.currentWord = crossedWord.Word;
            for (int i = 0; i < crossedWord.Size; ++i)
            {
                if (crossedWord.WordDirection == CrossedWord.Direction.Horizontal)
                {

                    // Horizontal letters step right along x.
                    Vector2 tilePos = new Vector2((crossedWord.StartingPosition.X + i) * size, crossedWord.StartingPosition.Y * size);

                    bool found = false;

                    for (int j = 0; j < tileslist.Count && !found; j++)
                    {
                        if (tileslist[j].transform.position.Equals((object)tilePos))
                            found = true;
                    }

                    if (!found)
                    {
                        GameObject temp = ObjectPool.instance.GetCellObject();

                        temp.transform.SetParent(canvas);

                        temp.transform.position = tilePos;

                        string content = string.Empty + crossedWord.Word[i].ToString();

                        temp.transform.GetChild(0).GetComponent<Text>().text = content;

                        tileslist.Add(temp);
                        temp.name = "Horizontal: " + crossedWord.Word[i].ToString();

                        // Multiplies the pooled object's current scale by 0.005.
                        temp.transform.localScale = temp.transform.localScale * (size / 100);

                        temp.SetActive(true);

                        // The square is already claimed by an earlier word, so the block links to
                        // that existing cell; this duplicate is named Same and shrunk to zero, to
                        // be moved aside after Reposition.
                        if (cachedVectorList.Contains(tilePos))
                        {
                            GameObject similarObject = cachedGameObjectList[cachedVectorList.IndexOf(tilePos)];
                            wordBlock.AddCell(similarObject);

                            temp.name = "Same";
                            temp.transform.localScale = Vector2.zero;
                        }
                        else
                        {
                            cachedVectorList.Add(tilePos);
                            cachedGameObjectList.Add(temp);
                            wordBlock.AddCell(temp);

                            CellObject cellObject = temp.GetComponent<CellObject>();

                            // Only the first word through a square becomes the cell's wordBlock.
                            cellObject.text = content;
                            cellObject.wordBlock = wordBlock;
                        }
                    }
                }
                else
                {
                    // Vertical letters step down from the start, matching the y flip in
                    // GenerateCrossWords.
                    Vector2 tilePos = new Vector2(crossedWord.StartingPosition.X * size, (crossedWord.StartingPosition.Y - i) * size);

                    bool found = false;

                    for (int j = 0; j < tileslist.Count && !found; j++)
                    {
                        if (tileslist[j].transform.position.Equals((object)tilePos))
                            found = true;
                    }

                    if (!found)
                    {
                        GameObject temp = ObjectPool.instance.GetCellObject();

                        temp.transform.SetParent(canvas);

                        temp.transform.position = tilePos;

                        string content = string.Empty + crossedWord.Word[i].ToString();

                        temp.transform.GetChild(0).GetComponent<Text>().text = content;
                        tileslist.Add(temp);
                        temp.name = "Vertical: " + crossedWord.Word[i].ToString();

                        temp.transform.localScale = temp.transform.localScale * (size / 100);
                        temp.SetActive(true);
                        if (cachedVectorList.Contains(tilePos))
                        {
                            GameObject similarObject = cachedGameObjectList[cachedVectorList.IndexOf(tilePos)];
                            wordBlock.AddCell(similarObject);
                            temp.name = "Same";
                            temp.transform.localScale = Vector2.zero;
                        }
                        else
                        {
                            cachedVectorList.Add(tilePos);
                            cachedGameObjectList.Add(temp);
                            wordBlock.AddCell(temp);

                            CellObject cellObject = temp.GetComponent<CellObject>();



                            cellObject.text = content;
                            cellObject.wordBlock = wordBlock;
                        }
                    }
                }
            }
            gameController.wordBlocks.Add(wordBlock);
        }

        // Must run before Same tiles are moved away. Reposition measures bounds from
        // cachedVectorList and takes tileslist[0] for tile size.
        Reposition();

        // Same tiles move under SameObjects, so they leave the pivot only after measuring and
        // scaling.
        Transform duplicatedObjects = GameObject.Find("SameObjects").transform;
        for (int i = 0; i < tileslist.Count; ++i)
        {
            if (tileslist[i].name == "Same")
            {
                tileslist[i].transform.SetParent(duplicatedObjects.transform);
            }
        }

        // Colours and characters are set once all blocks and cells exist.
        gameController.SetTemplateColor();

        gameController.SetAllCharacters();
    }
}

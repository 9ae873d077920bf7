using System;
using System.Collections.Generic;

/// <summary>
/// One word of the crossword layout: its letters, direction and the grid cell of its first
/// letter. Horizontal letters stand at (X + i, Y), vertical ones at (X, Y + i).
/// </summary>
public class CrossedWord : IComparable<CrossedWord>
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }

    private string description;

    //--------------------------------------------
    // CONSTRUCTORS
    //--------------------------------------------
    public CrossedWord(string word, string description)
    {
        Word = word;
        this.description = description;
        WordDirection = Direction.Horizontal;
        StartingPosition = new Tile(0, 0);
    }

    /// <summary>
    /// The copy gets its own Tile, so moving the copy never moves the original.
    /// </summary>
    public CrossedWord(CrossedWord other)
    {
        Word = other.Word;
        description = other.description;
        WordDirection = other.WordDirection;
        StartingPosition = new Tile(other.StartingPosition.X, other.StartingPosition.Y);
    }

    //--------------------------------------------
    // GETTERS & SETTERS
    //--------------------------------------------
    public string Word { get; private set; }

    public int Size
    {
        get
        {
            return Word.Length;
        }
    }

    public Direction WordDirection { get; set; }

    public Tile StartingPosition { get; set; }

    /// <summary>
    /// Shorter words come first, so Sort then Reverse gives the longest first.
    /// </summary>
    public int CompareTo(CrossedWord other)
    {
        return Size.CompareTo(other.Size);
    }

    private Tile TileAt(int index)
    {
        if (WordDirection == Direction.Horizontal)
            return new Tile(StartingPosition.X + index, StartingPosition.Y);
        return new Tile(StartingPosition.X, StartingPosition.Y + index);
    }

    /// <summary>
    /// One list per letter of other: list i holds the cells of this word whose letter is
    /// other.Word[i]. E.g. this "ada" at (0,0) and other "da" give [(1,0)] and [(0,0), (2,0)].
    /// </summary>
    public List<Tile>[] SimilarLetterTiles(CrossedWord other)
    {
        List<Tile>[] similarTiles = new List<Tile>[other.Size];
        for (int i = 0; i < other.Size; ++i)
        {
            similarTiles[i] = new List<Tile>();
            for (int j = 0; j < Size; ++j)
            {
                if (Word[j] == other.Word[i])
                    similarTiles[i].Add(TileAt(j));
            }
        }
        return similarTiles;
    }

    /// <summary>
    /// -1 when other cannot stand where it is: it shares a cell holding another letter, it runs
    /// parallel and overlaps or touches this word, or one of its cells is next to a cell of this
    /// word away from their crossing. 1 when it crosses this word on the same letter, 0 when the
    /// two words neither meet nor touch.
    /// </summary>
    public int CanAccept(CrossedWord other)
    {
        bool parallel = WordDirection == other.WordDirection;
        Tile crossing = null;

        for (int i = 0; i < Size; ++i)
        {
            Tile mine = TileAt(i);
            for (int j = 0; j < other.Size; ++j)
            {
                if (mine.Equals(other.TileAt(j)))
                {
                    if (parallel || Word[i] != other.Word[j])
                        return -1;
                    crossing = mine;
                }
            }
        }

        for (int i = 0; i < Size; ++i)
        {
            Tile mine = TileAt(i);
            for (int j = 0; j < other.Size; ++j)
            {
                Tile theirs = other.TileAt(j);
                bool nextTo = Math.Abs(mine.X - theirs.X) + Math.Abs(mine.Y - theirs.Y) == 1;
                // Perpendicular words meet the crossing cell's neighbours along each other; any
                // other side-by-side or end-to-end contact is refused.
                if (nextTo && (parallel || (!mine.Equals(crossing) && !theirs.Equals(crossing))))
                    return -1;
            }
        }

        return crossing != null ? 1 : 0;
    }
}

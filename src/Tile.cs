/*
 * An integer grid coordinate compared by value, so two Tiles with the same X and Y are equal in
 * both Equals overloads and in hashing.
 */
using System;
using UnityEngine;

[Serializable]
public class Tile
{
    private int _x;
    private int _y;
    
    //--------------------------------------------
    // CONSTRUCTOR
    //--------------------------------------------
    public Tile(int x, int y)
    {
        X = x;
        Y = y;
    }
        
    //--------------------------------------------
    // GETTERS & SETTERS
    //--------------------------------------------
    public int X
    {
        get
        {
            return _x;
        }
		
        set
        {
            _x = value;
        }
    }
	
    public int Y
    {
        get
        {
            return _y;
        }
		
        set
        {
            _y = value;
        }
    }
    public override bool Equals(System.Object obj)
    {
        //Check for null and compare run-time types.
        if (obj == null )
            return false;
		
        Tile t = obj as Tile;
        if (t == null)
            return false;

        return X == t.X && Y == t.Y;
    }

    public override int GetHashCode()
    {
        // XOR gives equal tiles equal hashes; different tiles can share one, as (1,2) and (2,1)
        // both give 3.
        return X ^ Y;
    }

    public bool Equals(Tile t)
    {
        // The object cast makes this a plain reference check against null.
        if ((object)t == null)
            return false;

        return X == t.X && Y == t.Y;
    }
}

using System;

/// <summary>
/// A named group of levels; each entry of innerLevels is the level count of one level button.
/// </summary>
[Serializable]
public class LevelPackage
{
    public string packageName;
    public int[] innerLevels;
}

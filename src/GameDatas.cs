/*
 * Editor-created asset that holds the game's array of level packages.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Localized GameData/GameData", order = 1)]
public class GameDatas : ScriptableObject
{
    public LevelPackage[] levelPackages;

}

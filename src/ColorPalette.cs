/*
 * Editor-created asset that stores an array of colors and an array of strings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ColorTemplate/ColorPalette", order = 1)]
public class ColorPalette : ScriptableObject
{
    public Color[] colors;
    public string[] activeColors;
}

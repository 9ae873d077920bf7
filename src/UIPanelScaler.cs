/*
 * Scales this object by scaleFactor once in Awake when the screen's width-to-height ratio is below
 * 0.56.
 */
using UnityEngine;

public class UIPanelScaler : MonoBehaviour
{
    public float scaleFactor = 0.9f;

    void Awake()
    {
        float deviceRatio = (float)Screen.width / (float)Screen.height;
        if (deviceRatio < 0.56f)
        {
            transform.localScale *= scaleFactor;
        }
    }
}

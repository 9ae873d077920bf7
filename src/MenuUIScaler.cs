/*
 * Shrinks the levels scroll panel on screens whose width-to-height ratio is below 0.56. For
 * example, 1125x2436 gives 0.46 and is scaled, while 1080x1920 gives 0.5625 and is not.
 */
using UnityEngine;

public class MenuUIScaler : MonoBehaviour
{
    public Transform levelsScrollPanel;
    bool isIphoneX;

    void Start()
    {
        float deviceRatio = (float)Screen.width / (float)Screen.height;
        if (deviceRatio < 0.56f)
        {
            isIphoneX = true;
        }

        Scale();
    }

    void Scale()
    {
        if (isIphoneX)
        {
            levelsScrollPanel.localScale *= 0.9f;
            levelsScrollPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(levelsScrollPanel.GetComponent<RectTransform>().sizeDelta.x, 575);
        }
    }
}

/*
 * Drives an expandable list in which each child of this object is an entry whose GameObject name
 * stores its state, "Opened" or "Closed". ShowLevelDetail flips one entry by rotating its arrow
 * and tweening the height of its second child. ForceUpdateForCanvas runs on every tween frame so
 * the surrounding layout follows the changing height.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LayoutGroupController : MonoBehaviour
{
    void Start()
    {
        // Invoke looks the method up by its name, so renaming SetContentSizeFitter would silently
        // stop the fitter from being enabled 0.4 s after Start.
        Invoke("SetContentSizeFitter", 0.4f);
    }

    private void SetContentSizeFitter()
    {
        GetComponent<ContentSizeFitter>().enabled = true;
    }

    public void ShowLevelDetail(int index)
    {
        // Any name other than "Opened" counts as closed, so the first call on a fresh entry opens
        // it.
        if (transform.GetChild(index).name == "Opened")
        {
            Transform arrow = transform.GetChild(index).GetChild(0).Find("Arrow");

            arrow.DOKill();
            arrow.DORotate(Vector3.zero, 0.2f).SetEase(Ease.Linear);

            transform.GetChild(index).GetChild(1).GetComponent<RectTransform>().DOKill();
            Vector2 v = transform.GetChild(index).GetChild(1).GetComponent<RectTransform>().sizeDelta;
            v.y = 0;
            transform.GetChild(index).GetChild(1).GetComponent<RectTransform>().DOSizeDelta(v, 0.6f).OnUpdate(() => { ForceUpdateForCanvas(); }); ;

            transform.GetChild(index).name = "Closed";
        }
        else
        {
            Transform arrow = transform.GetChild(index).GetChild(0).Find("Arrow");

            arrow.DOKill();
            arrow.DORotate(Vector3.forward * -90, 0.2f).SetEase(Ease.Linear);

            transform.GetChild(index).GetChild(1).GetComponent<RectTransform>().DOKill();
            Vector2 v = transform.GetChild(index).GetChild(1).GetComponent<RectTransform>().sizeDelta;
            // The open height is childCount times 53, so 4 children give 212.
            v.y = transform.GetChild(index).GetChild(1).childCount * 53;
            transform.GetChild(index).GetChild(1).GetComponent<RectTransform>().DOSizeDelta(v, 0.6f).OnUpdate(() => { ForceUpdateForCanvas(); });

            transform.GetChild(index).name = "Opened";
        }

        Camera.main.GetComponent<MenuController>().TapticTilt( 1);
    }

    public void ForceUpdateForCanvas()
    {
        // Only this object and its direct children are refreshed; deeper descendants are left to
        // the normal layout pass.
        transform.GetComponent<RectTransform>().ForceUpdateRectTransforms();
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<RectTransform>().ForceUpdateRectTransforms();
        }
    }
    
    void Update()
    {
        
    }
}

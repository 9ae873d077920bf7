/*
 * Keeps a persistent pool of character tiles as the children of this object. AddCharacterToPool
 * stops a tile's tweens, reparents it here and makes it invisible, and GetCharacter hands back the
 * first pooled child.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPool : MonoBehaviour
{
    public static CharacterPool instance;
    Color cachedImageColor;
    Color cachedTextColor;


    void Awake()
    {
        //don't destroy the object
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public Transform GetCharacter()
    {
        if (transform.childCount > 0)
        {
            // The child is not detached here, so the same tile comes back until the caller
            // reparents it somewhere else.
            return transform.GetChild(0);
        }
        else
        {
            return null;
        }
    }
    public void AddCharacterToPool(Transform targetCharacter)
    {
        cachedImageColor = targetCharacter.GetComponent<Image>().color;
        cachedTextColor = targetCharacter.GetChild(0).GetComponent<Text>().color;

        // Running tweens are killed before the reset so that a scale tween cannot overwrite the
        // scale set below.
        targetCharacter.DOKill();
        targetCharacter.transform.SetParent(transform);
        targetCharacter.transform.localScale = Vector2.one;

        // Fades on the Image target the component rather than the Transform, so they need a
        // separate kill before alpha is cleared.
        targetCharacter.GetComponent<Image>().DOKill();

        cachedImageColor.a = 0;
        targetCharacter.GetComponent<Image>().color = cachedImageColor;

        cachedTextColor.a = 0;
        targetCharacter.GetChild(0).GetComponent<Text>().color = cachedTextColor;
    }
}

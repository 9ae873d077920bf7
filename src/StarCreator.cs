/*
 * At random intervals, spawns a particle star at a random point inside the set bounds, shrinks its
 * particle size, slides it down and to the left, then destroys it.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class StarCreator : MonoBehaviour {

    GameObject activeStar;
    public float xLeft;
    public float xRight;
    public float yDown;
    public float yUp;

	// Use this for initialization
	void Start ()
    {
        // Delay and repeat period are each drawn once, e.g. the first star after 12 s, then one
        // every 20 s.
        InvokeRepeating("StarSlide", UnityEngine.Random.Range(8f, 25f), UnityEngine.Random.Range(8f, 25f));
    }

    private void StarSlide()
    {
        GameObject createdStarEffect = Instantiate(Resources.Load<GameObject>("StarEffect"));
        float posX = UnityEngine.Random.Range(xLeft, xRight);
        float posY = UnityEngine.Random.Range(yDown, yUp);

        float fromValue = createdStarEffect.GetComponent<ParticleSystem>().startSize;
        // Start size reaches 0 after 1.2 s, before the 1.5 s move ends.
        DOTween.To(() => fromValue, x => fromValue = x, 0, 1.2f).OnUpdate(delegate {
            createdStarEffect.GetComponent<ParticleSystem>().startSize = fromValue;
        });
        createdStarEffect.transform.position = new Vector2(posX, posY);
        createdStarEffect.transform.DOMove(new Vector3(posX-4.5f, posY-3, 0), 1.5f).OnComplete(delegate { Destroy(createdStarEffect); });
    }

}

/*
 * Sends pooled particles back and forth between this object and nearby colliders. Start runs a
 * scan every 0.3 seconds that keeps nearObjectList to transforms between 0.75 and diameter units
 * away. It also starts a coroutine that, every rate seconds, sends one particle per listed object,
 * reversing direction each round. Each particle leaves particlePool, follows a curved three-point
 * path and returns to the pool when it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class ParticleAnimator : MonoBehaviour
{
    public bool isActive;
    public Transform firsObj;
    public Transform secondObj;

    private Transform firstPos;
    private Transform lastPos;
    
    public Transform particlePool;
    
    public float diameter;
    public float duration;
    public float rate;
    public List<Transform> nearObjectList;
    IEnumerator particleCR;
    
    private void Start()
    {
        nearObjectList = new List<Transform>();
        // The method is invoked by name, so renaming CheckNearObjects would stop the scan.
        InvokeRepeating("CheckNearObjects", 0.3f, .3f);
        isActive = true;
        StartCoroutine(ParticleAnimation_CR(transform));
    }

    public void CheckNearObjects()
    {
        //clear far object
        for (int i = nearObjectList.Count - 1; i >= 0; i--)
        {
            if (Vector3.Distance(transform.position, nearObjectList[i].position) > diameter || Vector3.Distance(transform.position, nearObjectList[i].position) < 0.75f)
            {
                nearObjectList.Remove(nearObjectList[i]);
            }
        }
        
        // Each collider within diameter is added once, excluding this object's own and any within
        // 0.75 units.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, diameter);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].transform.gameObject != gameObject && !nearObjectList.Contains(hitColliders[i].transform) && Vector3.Distance(transform.position,hitColliders[i].transform.position)>.75f )
            {
                nearObjectList.Add(hitColliders[i].transform);
            }
        }
    }

    public void Reset()
    {
    }

    
    public IEnumerator ParticleAnimation_CR(Transform firstObject,Transform secondObject=null,int state=0,float extraDelay=0f)
    {
        yield return new WaitForSeconds(extraDelay);
        var particleIndex = 0;
        while (isActive)
        {            
            // The index is raised before each round, so round 1 is odd and sends from neighbours
            // inward, and round 2 sends from firstObject outward. Wrapping at the even value 10
            // keeps that alternation.
            particleIndex++;
            yield return new WaitForSeconds(rate);
                for (int i = 0; i < nearObjectList.Count; i++)
                {                    
                    if (particleIndex % 2 == 0)
                    {                    
                        ParticleAnimation(firstObject, nearObjectList[i]);
                    }
                    else
                    {
                        ParticleAnimation(nearObjectList[i], firstObject);
                    }
                }
            if (particleIndex >= 10)
            {
                particleIndex = 0;
            }
        }
        // Reached only once isActive is false.
        yield return new WaitForSeconds(1f);
        Reset();
    }

    private void ParticleAnimation(Transform firstObject,Transform secondObject)
    {
        firstPos = firstObject;
        lastPos = secondObject;
        for (int i = 0; i < 1; i++)
        {            
            if (particlePool.childCount > 0)
            {
                var currentParticle = particlePool.GetChild(0);
                currentParticle.gameObject.SetActive(true);
                // Detaching the particle from the pool lets the next call take a different child
                // at index 0.
                currentParticle.parent = null;
                currentParticle.position = firstPos.position;
                currentParticle.eulerAngles = Vector3.forward * Random.Range(20, 100);
                var particlePos = currentParticle.position;
                var midPoint = (firstPos.position + lastPos.position) / 2;
                // For example, endpoints (0,0) and (2,0) give a midpoint of (1,0), which is then
                // shifted up to 0.5 in x and y, so each Catmull-Rom path bends differently.
                midPoint = new Vector3(midPoint.x - Random.Range(-.5f, .5f), midPoint.y - Random.Range(-.5f, .5f), midPoint.z);
                var pathArray = new Vector3[]
                {
                    particlePos,
                    midPoint,
                    lastPos.position
                };
                currentParticle.DOPath(pathArray, .45f, PathType.CatmullRom, PathMode.Full3D)
                    .OnComplete(() =>
                    {
                        // Back in the pool at its origin and hidden, ready for reuse.
                        currentParticle.SetParent(particlePool);
                        currentParticle.localPosition = Vector2.zero;
                        currentParticle.gameObject.SetActive(false);
                    })
                    .SetEase(Ease.Linear);
            }
        }
    }
}

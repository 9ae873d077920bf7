/*
 * Generic base that keeps one instance of a component type in a static field. With isPersistant
 * set, the first instance is kept across scene loads, and otherwise each Awake overwrites the
 * field with the latest instance.
 */
using UnityEngine;

public class Singleton<Instance> : MonoBehaviour where Instance : Singleton<Instance>
{

    public static Instance instance;
    public bool isPersistant = false;
    public virtual void Awake()
    {

        if (isPersistant)
        {
            if (!instance)
            {
                instance = this as Instance;
            }
            else
            {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            instance = this as Instance;
        }


    }
}

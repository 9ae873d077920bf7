/*
 * Holds five public inspector fields; Start and Update are empty.
 */
using UnityEngine;

public class SampleClass : MonoBehaviour 
{
    public int id;
    public string objectName;
    public int intValues;
    public string stringValues;
    public int tabIndex;

    void Start () { }
    
    void Update () { }
}

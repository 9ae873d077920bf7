/*
 * Stores an integer weight and displays it: zero hides the text and shows the child named Image,
 * while any other value writes the number into valueText.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeightObject : MonoBehaviour
{
    public int value;
    public Text valueText;

    public void SetValue(int _value)
    {
        if (_value == 0)
        {
            value = _value;
            transform.Find("Image").gameObject.SetActive(true);
            valueText.enabled = false;
        }
        else
        {
            value = _value;
            valueText.text = value.ToString();
        }
    }
}

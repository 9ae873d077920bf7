/*
 * Every physics step, offsets this object from its starting local position by the gyroscope
 * attitude's x and y components, scaled by marginX and marginY, with x inverted.
 */
using UnityEngine;

public class InputGyroExample : MonoBehaviour
{
    public Transform targetObject;

    public float marginX;
    public float marginY;
    private Vector3 targetObjectPos;

    Gyroscope m_Gyro;

    void Awake()
    {
        targetObject = transform;
        targetObjectPos = targetObject.localPosition;
    }

    void Start()
    {
        m_Gyro = Input.gyro;
        m_Gyro.enabled = true;
    }

    void FixedUpdate()
    {
        targetObject.localPosition = targetObjectPos + new Vector3(-m_Gyro.attitude.x * marginX, m_Gyro.attitude.y * marginY);
    }
}

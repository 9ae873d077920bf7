// Stand-in for the effect pack's demo script that moves an effect: a plain MonoBehaviour here, which
// CFX_AutoStopLoopedEffect switches off when its effect stops.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
}

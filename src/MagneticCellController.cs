/*
 * Tracks a press, drag and release gesture between two active MagneticCell objects, each picked by
 * a 2D raycast at the cursor. Update stores the pressed cell in mainObject and keeps targetObject
 * on whichever other active cell is under the cursor while dragging. On release it calls
 * CellTransfer only if the cursor is still over that target. Both references are cleared at each
 * new press and after each release.
 */
using UnityEngine;

public class MagneticCellController : MonoBehaviour
{
    public Transform mainObject;
    public Transform targetObject;
    private Vector3 mousePos;

    void Start()
    {
    }

    void Click()
    {
        var clickPos = Input.mousePosition;
        // A zero direction makes the raycast test only the point under the cursor; Click finds a
        // cell there but takes no action.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(clickPos), Vector2.zero);
        if (hit.collider != null)
        {
            if (hit.collider.GetComponent<MagneticCell>())
            {
            }
        }
    }

    void ResetObjects()
    {
        mainObject = null;
        targetObject = null;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ResetObjects();
            mousePos = Input.mousePosition;
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.GetComponent<MagneticCell>() && hit.collider.GetComponent<MagneticCell>().isActive)
                {
                    mainObject = hit.transform;
                }
            }
        }
        else if (mainObject && Input.GetMouseButton(0))
        {
            mousePos = Input.mousePosition;
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
            // Hovering over the pressed cell itself, over empty space or over an inactive cell
            // clears the target, so the release check only sees a current valid target.
            if (hit.collider != null && hit.transform != mainObject && hit.collider.GetComponent<MagneticCell>() && hit.collider.GetComponent<MagneticCell>().isActive)
            {
                targetObject = hit.transform;
            }
            else if (targetObject)
            {
                targetObject = null;
            }
        }
        else if (mainObject && Input.GetMouseButtonUp(0))
        {
            if (mainObject && targetObject)
            {
                mousePos = Input.mousePosition;
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
                if (hit.collider != null && hit.transform == targetObject)
                {
                    CellTransfer();
                }
                else
                {
                    ResetObjects();
                }
            }
            // Runs after a transfer too, so every release ends with no selection.
            ResetObjects();
        }
    }

    public void CellTransfer()
    {
        mainObject.GetComponent<MagneticCell>().Transfer(targetObject);
    }
}

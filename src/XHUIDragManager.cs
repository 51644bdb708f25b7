/*
 * Moves target exactly one unit left or right per drag event, whatever the drag distance; a zero
 * delta counts as left.
 */
using UnityEngine;

public class XHUIDragManager : MonoBehaviour
{
    public Transform target;

    void OnDrag(Vector2 delta)
    {
        Vector3 to = target.localPosition;

        if (delta.x > 0)
        {
            delta.x = 1;
        }
        else
        {
            delta.x = -1;
        }

        to.x += delta.x;
        target.localPosition = to;
    }
}

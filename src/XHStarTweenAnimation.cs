/*
 * On Start, sets the TweenPosition (taken from this object if unassigned, and required) to drop
 * from 40 units above the current local position back down to it, with z forced to 0.
 */
using UnityEngine;
using DG.Tweening;

public class XHStarTweenAnimation : MonoBehaviour
{
    public TweenPosition position;
    public TweenScale scale;

    void Start()
    {
        if (position == null)
        {
            position = gameObject.GetComponent<TweenPosition>();
        }

        position.from = new Vector3(transform.localPosition.x, transform.localPosition.y + 40, 0);
        position.to = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
    }

}

/*
 * Unity component that holds one public UITweener reference and has no behaviour of its own.
 */
using UnityEngine;

public class TFDelayTween : MonoBehaviour
{
    public UITweener tweener;
}

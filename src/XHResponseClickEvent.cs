/*
 * A Unity component with an empty constructor and no behaviour of its own.
 */
using UnityEngine;

public class XHResponseClickEvent : MonoBehaviour
{

    public XHResponseClickEvent()
    {

    }
}

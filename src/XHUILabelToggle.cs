/*
 * Declares a Unity component whose Start and Update methods are empty.
 */
using UnityEngine;

public class XHUILabelToggle : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}

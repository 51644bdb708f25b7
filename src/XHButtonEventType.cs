/*
 * Enum with two values, UIButton and UIEventTrigger, implicitly numbered zero and one.
 */
using UnityEngine;

public enum XHButtonEventType
{
    UIButton,
    UIEventTrigger,
}

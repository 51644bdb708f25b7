/*
 * Delegate type for callbacks that receive an item count and a page count.
 */
using UnityEngine;

public delegate void LoadPageDelegate(int itemCount, int pageCount);

/*
 * Two panel kinds, a tip and an item display, plus a parameterless callback delegate.
 */
using UnityEngine;

public enum EventPanelType
{
    tipType = 0,
    itemShowType = 1,
}

public delegate void ExchangeItemDlegate();

/*
 * Enum of four input actions, buy, sell, use and exchange, numbered from zero.
 */
using UnityEngine;

public enum XHInputType
{
    Buy, Sell, Use, Exchange
}

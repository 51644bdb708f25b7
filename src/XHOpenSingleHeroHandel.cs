/*
 * Delegate type for handlers given one XHHeroAttribute, returning nothing.
 */
using UnityEngine;

public delegate void XHOpenSingleHeroHandel(XHHeroAttribute attribute);

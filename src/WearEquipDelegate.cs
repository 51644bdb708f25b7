/*
 * Delegate type for handlers that receive one XHHeroAttribute and return nothing.
 */
using UnityEngine;

public delegate void WearEquipDelegate(XHHeroAttribute hero);

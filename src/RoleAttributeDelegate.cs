/*
 * Parameterless void delegate type whose handlers take no arguments and return nothing.
 */
using UnityEngine;

public delegate void RoleAttributeDelegate();

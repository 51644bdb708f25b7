/*
 * Declares an empty subclass of XHRoleElementBase that adds no members.
 */
using UnityEngine;

public class XHSingleHeroOperation : XHRoleElementBase
{
}

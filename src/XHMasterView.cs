/*
 * Master role view that adds nothing to XHRoleElementBase.
 */
using UnityEngine;

public class XHMasterView : XHRoleElementBase 
{
}

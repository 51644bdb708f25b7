/*
 * A component that only holds an XHPlayerTypeInfo value for its object.
 */
using UnityEngine;
public class XHPlayerInfoType : MonoBehaviour {

    public XHPlayerTypeInfo typeInfo;

}

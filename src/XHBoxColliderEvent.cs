/*
 * Holds a serialized scene event value, defaulting to MASTER, plus private ray fields.
 */
using UnityEngine;

public class XHBoxColliderEvent:MonoBehaviour
{
	public XHMainSceneEvent sceneEvent = XHMainSceneEvent.MASTER;
	           
    RaycastHit hit;
	
    Ray ray;	
	
	string downClickName;
}

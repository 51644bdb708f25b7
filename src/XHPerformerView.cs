/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class XHPerformerView : MonoBehaviour {

	void Start () {
	    
	}
	
	void Update () {
	    
	}
}

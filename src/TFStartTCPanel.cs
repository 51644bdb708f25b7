/*
 * A component whose empty Start adds no behavior.
 */
using UnityEngine;

public class TFStartTCPanel : MonoBehaviour {

	void Start () {
	}
}

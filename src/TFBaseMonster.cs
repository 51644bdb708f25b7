/*
 * An empty MonoBehaviour: its Start and Update bodies do nothing.
 */
using UnityEngine;

public class TFBaseMonster : MonoBehaviour {

    void Start() {

    }

    void Update() {

    }
}

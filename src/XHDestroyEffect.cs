using UnityEngine;

public class XHDestroyEffect : MonoBehaviour {

    public float times;

	// Use this for initialization
	void Start () 
    {
        // Lifetime in seconds is set in the inspector; zero destroys at end of frame.
        Destroy(gameObject, times);
	}
}

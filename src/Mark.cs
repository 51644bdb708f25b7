using UnityEngine;

public class Mark : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Subclasses hook the success path by overriding Successed.
    /// </summary>
    protected void Perform()
    {
        Successed();
    }

    protected virtual void Successed()
    {
    }
}

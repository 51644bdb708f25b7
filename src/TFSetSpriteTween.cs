using UnityEngine;

public class TFSetSpriteTween : MonoBehaviour {
	public float toValue;
	public float curValue = 1.0f;
	private UISprite tweenSprite;
	// Use this for initialization
	void Start () {
		tweenSprite = GetComponent<UISprite> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Fill moves toward toValue at 0.3 per second, so going from full to empty takes about 3.3
		// seconds.
		curValue = Mathf.MoveTowards (curValue, toValue, 0.3f*Time.deltaTime);
		tweenSprite.fillAmount = curValue;
	}
}

using UnityEngine;

public class XHMouseDrag :MonoBehaviour  {

	public UIRoot uiRoot;
	public float scale;
	float screen_W;
	
	void Start () {
		scale = uiRoot.gameObject.transform.localScale.x;
		// Half of the overflow between a 1700-unit-wide panel and the screen width. On a screen
		// wider than 1700 this is held at 0, so the panel stays centred.
		screen_W = Mathf.Max(0f, (1700 - Screen.width)*0.5f);
	}
	
	void OnDrag(Vector2 vec)
	{
		Vector3 trans = transform.localPosition;
		trans.x += vec.x;
		if(trans.x >= screen_W)
			trans.x = screen_W;
		else if(trans.x <= -screen_W)
			trans.x = -screen_W;
			
		// y and z are reset to 0 on every drag, so only horizontal movement survives.
		transform.localPosition = new Vector3(trans.x, 0 ,0);
	}
	
	void OnGUI()
	{
		GUI.Label (new Rect (100, 100, 100, 100), Screen.width.ToString());
	}
}

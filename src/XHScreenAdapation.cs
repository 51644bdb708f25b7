/*
 * On Awake, sets manualHeight on the UIRoot of the same object, if there is one, from the design
 * size and the screen's aspect ratio.
 */
using UnityEngine;
public class XHScreenAdapation : MonoBehaviour
{
	public float manualWidth = 960;
	public float manualHeight = 640;
	public XHScreenAdapation ()
	{
		
	}
	void Awake()
	{
		SetCameraSize();
	}
	void SetCameraSize(){
		UIRoot root = gameObject.GetComponent<UIRoot>();
		if (root != null)
		{
			// If the screen is taller in proportion than the design, the height is scaled so the
			// design width fits, e.g. 1024×768 against 960×640 gives 960/1024×768 = 720; otherwise
			// the design height is kept.
			if (System.Convert.ToSingle(Screen.height) / Screen.width> System.Convert.ToSingle(manualHeight)/manualWidth)
			{
				root.manualHeight = Mathf.RoundToInt(System.Convert.ToSingle(manualWidth)/Screen.width * Screen.height);
			}
			else
			{
				root.manualHeight = (int)manualHeight;
			}
		}
	}
}

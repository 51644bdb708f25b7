/*
 * Each frame eases the object toward endMovePos with Lerp factor Time.deltaTime * times, moving
 * faster when far away, and forces z to 0.
 */
using UnityEngine;

public class XHEffectMove : MonoBehaviour 
{
    public enum Fixed
    {
        POSX,
        POSY,
        NO
    }

    public Vector3 endMovePos;
    public float times;
    public Fixed fixedPos;
	void Update()
    {
        // POSX keeps x and moves y, POSY keeps y and moves x, and NO moves both.
        if (fixedPos == Fixed.POSX)
        {
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, endMovePos.y, Time.deltaTime * times), 0);
        }
        else if (fixedPos == Fixed.POSY)
        {
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, endMovePos.x, Time.deltaTime * times), transform.position.y, 0);
        }
        else 
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, endMovePos.x, Time.deltaTime * times), Mathf.Lerp(transform.position.y, endMovePos.y, Time.deltaTime * times), 0);      
	}
}

/*
 * Destroys the GameObject it is on when DestroyLabel is called.
 */
using UnityEngine;

public class TFHpLabelAction : MonoBehaviour 
{
    public void  DestroyLabel()
    {
        Destroy(gameObject);
    }
}

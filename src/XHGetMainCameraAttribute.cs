/*
 * Copies the main camera's orthographic size onto this object's camera at start.
 */
using UnityEngine;

//获取主摄相机属性 
public class XHGetMainCameraAttribute : MonoBehaviour
{
    private Camera myCamera;
    void Start()
    {
        myCamera = gameObject.GetComponent<Camera>();
        myCamera.orthographicSize = Camera.main.orthographicSize;
    }
}

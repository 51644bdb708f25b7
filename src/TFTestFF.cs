/*
 * Each frame, while TFMoveOrbit.instance exists, redraws its path points into a LineRenderer. An
 * on-screen button projects d2M's world position into the UI camera's space and moves uiTarget
 * there. Other helpers pull inline face tags out of label text and tween uiM to the projected
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TestData
{
    public int id;

    public string name;

    /// <summary>
    /// Shallow copy: the id is duplicated and the name string reference is shared.
    /// </summary>
    public TestData Clone()
    {
        return MemberwiseClone() as TestData;
    }
}

public class TFTestFF : MonoBehaviour
{
    public UILabel label;  

    public Transform[] targets;

    public GameObject pfbWeapon;

    public Transform originPoint;

    public Transform controlPoint;

    public LineRenderer line;

    public TestData data1;

    public TestData data2;

    public UILabel faceLabel;

    public Camera mainCamera;

    public Camera uiCamera;

    public Transform d2M;

    public Transform uiM;

    public Transform uiTarget;

    private Transform curBtn;

	// Use this for initialization
	void Start ()
    {	    
	}
	
    void OnGUI()
    {
        if (GUILayout.Button("change"))
        {
            FollowVector();
        }       
    }

	// Update is called once per frame
	void Update ()
    {
        if (TFMoveOrbit.instance != null)
        {
            // Resizes the line to the current path length every frame, so a path that grows or
            // shrinks stays fully drawn.
            line.SetVertexCount(TFMoveOrbit.instance.pathPoints.Length);
            line.SetWidth(0.1f, 0.1f);

            for (int i = 0; i < TFMoveOrbit.instance.pathPoints.Length; ++i)
            {
                line.SetPosition(i, TFMoveOrbit.instance.pathPoints[i]);
            }
        }
	}

    void SetLabelFace()
    {
        string text = "今天你<eq=1001>，所以<eq=1002>";
        faceLabel.text = text;

        string[] sss = GetFaces(text);

        foreach (string ss in sss)
        {
            Debug.Log(ss);
        }
    }

    string[] GetFaces(string text)
    {
        List<string> lsEq = new List<string>();
        // Splitting on both brackets leaves each tag body as its own piece; the sample text yields
        // "eq=1001" and "eq=1002", and the plain-text pieces are filtered out.
        string[] ss = text.Split(new char[] {'<', '>'});

        foreach (string s in ss)
        {
            if (s.Contains("eq="))
            {
                lsEq.Add(s);
            }
        }

        return lsEq.ToArray();
    }

    void ChangeVector()
    {
        // Goes from world to screen through the main camera, then from screen to world through the
        // UI camera, reusing the screen z as depth.
        Vector3 v3 = mainCamera.WorldToScreenPoint(d2M.position);
        Vector3 v4 = uiCamera.ScreenToWorldPoint(v3);

        uiTarget.position = v4;

        TweenPosition tweenP = uiM.GetComponent<TweenPosition>();

        // Any existing tween is removed so that the new one starts from uiM's current position.
        if (null != tweenP)
        {
            Destroy(tweenP);
        }

        tweenP = uiM.gameObject.AddComponent<TweenPosition>();

        tweenP.worldSpace = true;

        tweenP.from = new Vector3(uiM.position.x, uiM.position.y, 0);
        tweenP.to = new Vector3(v4.x, v4.y, 0);

        Debug.Log(tweenP.from + "/" + tweenP.to);
    }

    void FollowVector()
    {
        Vector3 v3 = mainCamera.WorldToScreenPoint(d2M.position);
        Vector3 v4 = uiCamera.ScreenToWorldPoint(v3);

        uiTarget.position = v4;
    }
}

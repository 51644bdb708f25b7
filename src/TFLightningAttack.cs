/*
 * Animates a chain of line sprites between successive points: each frame every sprite is placed on
 * its start point, turned toward the next point and grown toward the gap length. When a segment
 * reaches full length the next one starts growing and its callback fires; after the last, the
 * final callback fires and the sprites are destroyed shortly after. Move attaches the component
 * and supplies points, sprites, callbacks and a position buffer, which Start and Update then use.
 */
using UnityEngine;

public class TFLightningAttack : MonoBehaviour
{
    public Transform[] Points;
    public Transform[] lineSprite;
    public MoveCompleteCallback[] callback;

    private Vector3[] pointsPos;
    private int pointCount;
    private Vector2[] pointData;
    private Vector3[] originScale;
    private bool[] isChange;
    private float smoothSpeed = 8f;

    void Start () 
    {
        // Needs lineSprite with Points.Length - 1 entries and callback with Points.Length entries,
        // since the last point fires its own callback.
        pointCount = Points.Length;
        if (pointCount <= 1)
            return;
        pointData = new Vector2[pointCount - 1];
        originScale = new Vector3[pointCount - 1];
        SetTempPostion();
        isChange = new bool[pointCount-1];
        for (int i = 0; i < pointCount - 1; i++)
        {
            originScale[i] = lineSprite[i].localScale;
        }
        isChange[0] = true;
        if(callback.Length > 0)
            callback[0].Invoke();
	}
	
    void Update()
    {
        if (pointCount <= 1)
            return;
        SetTempPostion();
        for (int i = 0; i < pointCount - 1; i++)
        {
            pointData[i].x = TFGlobal.GetTowardsAngle(pointsPos[i], pointsPos[i + 1]);
            pointData[i].y = TFGlobal.GetDistance(pointsPos[i], pointsPos[i + 1]);
            lineSprite[i].localEulerAngles = new Vector3(0, 0, pointData[i].x);
            if (isChange[i])
            {
                // A longer gap is approached at smoothSpeed units per second, e.g. from 1.0 toward
                // 3 with a 0.02 s frame gives 1.16; a shorter gap is taken at once.
                originScale[i].x = pointData[i].y > lineSprite[i].localScale.x ? Mathf.MoveTowards(lineSprite[i].localScale.x, pointData[i].y, smoothSpeed*Time.deltaTime) : pointData[i].y;
                lineSprite[i].localScale = originScale[i];
            }
            if(TFGlobal.IsEqualIgnoreDeviation(lineSprite[i].localScale.x, pointData[i].y, 0.05f))
            {
                SetLightLine(i + 1);
            }
        }
    }

    private void SetLightLine(int lineIndex)
    {        
        if(lineIndex < pointCount-1)
        {
            if (isChange[lineIndex] == false)
            {
                // isChange makes each middle callback fire once, and only while its point still
                // exists.
                if (callback[lineIndex] != null && null != Points[lineIndex])
                    callback[lineIndex].Invoke();
                isChange[lineIndex] = true;
            }
        }else
        {
            if (callback[lineIndex] != null && null != Points[lineIndex])
                callback[lineIndex].Invoke();
            // Setting pointCount to 0 ends the loop in Update now and stops later updates before
            // the sprites are destroyed 0.05 s later.
            pointCount = 0;
            Invoke("ClearLightLine", 0.05f);
        }
    }

    private void ClearLightLine()
    {
        foreach(var item in lineSprite)
        {
            Destroy(item.gameObject);
        }
    }

    private void SetTempPostion()
    {
        for (int i = 0; i < pointCount; i++)
        {
            // A destroyed point keeps its last known position in the buffer.
            if(null != Points[i])
                pointsPos[i] = Points[i].position;
        }
        for (int i = 0; i < pointCount - 1; i++)
        {
            if (null != Points[i])
                lineSprite[i].position = pointsPos[i];
        }
    }

    public static void Move(GameObject target, Transform[] Points, Transform[] lineSprite, Vector3[] tempPos, MoveCompleteCallback[] callback)
    {
        TFLightningAttack ray = target.AddComponent<TFLightningAttack>();
        ray.Points = Points;
        ray.lineSprite = lineSprite;
        ray.callback = callback;
        ray.pointsPos = tempPos;
    }
}

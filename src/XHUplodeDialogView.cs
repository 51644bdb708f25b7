/*
 * Loops a typewriter text. Start finds the TypewriterEffect among the children and hooks its
 * finish event, which waits half a second and restarts it. OnEnable restarts it too, but only once
 * Start has found it, since OnEnable first runs before Start.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;


public class XHUplodeDialogView : MonoBehaviour
{
    TypewriterEffect writerEffect;
    #region Monobehaviour 函数
    void Start()
    {
        writerEffect = gameObject.GetComponentInChildren<TypewriterEffect>();
        EventDelegate.Add(writerEffect.onFinished, WriterFinchEvent);
    }

    void OnEnable()
    {
        if (writerEffect != null)
        {
            writerEffect.ResetToBeginning();
        }
    }
    #endregion


    void WriterFinchEvent()
    {
        StartCoroutine(WaitBegin());
    }

    private IEnumerator WaitBegin()
    {
        yield return new WaitForSeconds(0.5f);
        if (writerEffect != null)
        {
            writerEffect.ResetToBeginning();
        }
    }
}

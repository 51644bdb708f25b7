/*
 * Drives the loading screen. AddLoadingProgress attaches an instance to the game manager with the
 * number of loads expected, and LateUpdate turns the loader's remaining count into a bar value
 * each frame. Once loading stops with nothing left, the bar resets, the callback runs, the
 * component removes itself and the panel hides. Meanwhile a tip and a background picture change
 * every five seconds.
 */
using UnityEngine;
using System.Collections;

public class TFLoadingProgress : MonoBehaviour
{
    private int loadCount;

    private float curLoadingProgress;

    private LoadCompleteCallback loadCallback;

    void Start()
    {
        // This also lets the five-second WaitForSeconds in the tip loop advance, since that wait
        // runs on scaled time.
        Time.timeScale = 1;
        StartCoroutine(RandTipText());        
    }

    IEnumerator RandTipText()
    {
        while (true)
        {
            int tCount = Random.Range(0, TFTipMessage.lsTip.Count);
            TFGameManager.instance.tipLabel.text = TFTipMessage.lsTip[tCount];
            SetLoadTexture();
            yield return new WaitForSeconds(5);
        }
    }

    void SetLoadTexture()
    {
        // Picks picture 1, 2 or 3, because the integer Random.Range excludes its upper bound.
        int randCount = Random.Range(0, 3) + 1;
        TFResources.Load("Common/Load/" + randCount, delegate(UnityEngine.Object target)
        {
            if (null != target)
            {
                TFGameManager.instance.tipTexture.mainTexture = target as Texture;
                TFGameManager.instance.tipTexture.MakePixelPerfect();
            }
        }, true);
    }

    public void SetLoadingProgress(float mvalue)
    {
        // Showing the panel only on a nonzero value lets SetLoadingProgress(0) reset the bar
        // without reopening the panel.
        if (mvalue != 0 && !TFGameManager.instance.ProgressPanel.activeSelf)
        {
            TFGameManager.instance.ProgressPanel.SetActive(true);
        }
        TFGameManager.instance.loadingProgress.value = mvalue;
    }

    void LateUpdate()
    {
        if (TFLoader.IsLoading)
        {
            float mFloat = (float)TFLoader.LoadCount / (float)loadCount;
            // Remaining loads over expected loads, rounded to two places and inverted: 3 of 10
            // loads left gives 0.7.
            curLoadingProgress = 1 - (float)System.Math.Round(mFloat, 2);

            SetLoadingProgress(curLoadingProgress);
        }
        else if (!TFLoader.IsLoading && TFLoader.LoadCount == 0)
        {
             RemoveLoadingProgress();
        }
    }

    public static void AddLoadingProgress(int loadCount,LoadCompleteCallback loadCallback)
    {
        TFLoadingProgress tmpLoading = TFGameManager.instance.gameObject.AddComponent<TFLoadingProgress>();
        tmpLoading.loadCount = loadCount;
        if (loadCallback != null)
        {
            tmpLoading.loadCallback = loadCallback;
        }
    }

    void RemoveLoadingProgress()
    {
        TFLoadingProgress tmpLoading = TFGameManager.instance.gameObject.GetComponent<TFLoadingProgress>();
        if (null != tmpLoading)
        {
            tmpLoading.SetLoadingProgress(0);
            if (tmpLoading.loadCallback != null)
            {
                tmpLoading.loadCallback();
            }
            Destroy(tmpLoading);
            TFGameManager.instance.ProgressPanel.SetActive(false);
        }
    }    
}

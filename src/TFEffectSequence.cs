/*
 * Plays child effects on a schedule: Awake hides every assigned object, then Start launches one
 * coroutine per entry that waits that entry's delay and shows it. All delays count from Start, not
 * from the previous entry, and run on scaled time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EffectSequence
{
    public GameObject animator;
    public float delay;
}

public class TFEffectSequence : MonoBehaviour
{
    [HideInInspector]
    public List<EffectSequence> lsSequence = new List<EffectSequence>();

    void Awake()
    {
        for (int i = 0; i < lsSequence.Count; ++i)
        {
            if (null != lsSequence[i].animator)
            {
                lsSequence[i].animator.SetActive(false);
            }
        }
    }

	// Use this for initialization
	void Start ()
    {
	    for (int i = 0; i < lsSequence.Count; ++i)
        {
            StartCoroutine(PlayEffect(i));
        }
	}

    IEnumerator PlayEffect(int index)
    {
        yield return new WaitForSeconds(lsSequence[index].delay);

        if (null != lsSequence[index].animator)
        {
            lsSequence[index].animator.SetActive(true);
        }
    }
}

/*
 * Keeps AudioClips in a lazily created singleton list. Clips are found by name, where the name
 * must equal the audio id's decimal string. LoadAudioClip loads "Hero/<id>" through TFResources,
 * and its callback caches the clip and plays it on the given source.
 */
using UnityEngine;
using System.Collections.Generic;


public class XHAudioManager 
{
    static XHAudioManager instance;

    public List<AudioClip> audioClipList = new List<AudioClip>();

    public static XHAudioManager Instance 
    {
        get 
        {
            if (instance == null)
            {
                instance = new XHAudioManager();
            }

            return instance;
        }
    }

    /// <summary>
    /// Compares by reference and skips clips already in the list.
    /// </summary>
    public void SaveAudioClip(AudioClip clip) 
    {
        bool isHas = false;

        for (int i = 0; i < audioClipList.Count; i++)
        {
            if (clip == audioClipList[i])
            {
                isHas = true;
                break;
            }
        }

        if (!isHas)
        {
            audioClipList.Add(clip);
        }
    }

    /// <summary>
    /// For example, id 1203 matches a clip named "1203". Returns null when nothing matches.
    /// </summary>
    public AudioClip GetAudioClip(int audioId) 
    {
        for (int i = 0; i < audioClipList.Count; i++)
        {
            if (audioId.ToString() == audioClipList[i].name)
            {
                return audioClipList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 加载声音
    /// </summary>
    /// <param name="audioId"></param>
    /// <param name="audioSource"></param>
    public void LoadAudioClip(int audioId, AudioSource audioSource)
    {
        string path = "Hero/" + audioId.ToString();


        // On load, the clip is cached without a duplicate check, assigned to the source and played
        // at once.
        LoaderInfo.CallBack callBack = delegate(Object audio)
        {

            AudioClip clip = audio as AudioClip;

            audioClipList.Add(clip);

            audioSource.clip = clip;
            audioSource.Play();

            return;
        };

        TFResources.LoadAudio(path, callBack, false);
    }

    /// <summary>
    ///  卸载
    /// </summary>
    public void UnloadAudio()
    {
        // Empties the cache, then forces a garbage collection.
        audioClipList.Clear();

        System.GC.Collect();
    }
}

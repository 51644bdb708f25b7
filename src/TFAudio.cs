/*
 * Plays audio clips through a pool of GameObjects, each holding one AudioSource, grouped by
 * channel and capped by a count shared across all channels. A clip is either passed in or loaded
 * by name, a source on its channel is reused or created, and that source is recorded under its
 * audio type. Changing the music or effect volume walks the recorded sources of that type, pausing
 * them at zero and restoring them when the volume is raised. ClearAudioChannels resets the pool,
 * the records and the count together.
 */
using UnityEngine;
using System.Collections.Generic;

public class TFAudio
{
	static bool isMute = false; //是否静音

	public static float musicVolume  = 1.0f; //背景音音量
	public static float effectVolume = 1.0f; //特效声音音量

	static readonly int maxAudioCount = 22; //最大可用的AudioSource声道
	/// <summary>
	/// Counts sources across every channel, so the cap of maxAudioCount applies to the whole pool;
	/// only ClearAudioChannels sets it back.
	/// </summary>
	static int curCount = 0; //当前创建的数量

	private static Dictionary<ChannelType, List<GameObject>> dicAudioChannels = new Dictionary<ChannelType, List<GameObject>>(); //所有的声道
	/// <summary>
	/// Keyed by the audioType passed to PlayAudio; entries are added on each play and removed only
	/// by ClearAudioChannels.
	/// </summary>
	private static Dictionary<int, List<AudioSource>> dicAudioType = new Dictionary<int, List<AudioSource>>(); //各类声道正在播放的
	/// <summary>
	/// Sources paused by a volume of zero, which a raised volume plays on from where they stopped.
	/// </summary>
	private static List<AudioSource> pausedSources = new List<AudioSource>();

	public static UnityEngine.AudioListener audioLister;

	public static bool IsMute
	{
		set 
		{ 
			isMute = value; 
			// Muting only drives the global AudioListener.volume, leaving musicVolume and
			// effectVolume unchanged.
			if (isMute)
			{
				AudioListener.volume = 0f;
			}
			else
			{
				AudioListener.volume = 1f;
			}
		}

		get { return isMute; }
	}

	//清除所有AudioChannel
	public static void ClearAudioChannels()
	{
		// Resetting the count lets later plays create sources again up to the cap.
		curCount = 0;
		foreach(List<GameObject> lstChannel in dicAudioChannels.Values)
		{
			foreach(GameObject dobj in lstChannel)
			{
				GameObject.Destroy(dobj);
			}
		}
		dicAudioChannels.Clear();

		foreach(List<AudioSource> lstSound in dicAudioType.Values)
		{
			foreach(AudioSource sound in lstSound)
			{
				GameObject.Destroy(sound);
			}
		}
		dicAudioType.Clear();
		// Emptying this list as well keeps a later volume raise from calling Play on destroyed
		// sources.
		pausedSources.Clear();
	}

	public static void SetMusicVolume(float volume)
	{
		musicVolume = volume;
		// Out-of-range input is clamped, so 1.4 stores 1 and -0.2 stores 0, which then pauses the
		// music.
		musicVolume = Mathf.Clamp01(musicVolume);
		OnSoundSetChange(0);
	}

	public static void SetEffectVolume(float volume)
	{
		effectVolume = volume;
		effectVolume = Mathf.Clamp01(effectVolume);
		OnSoundSetChange(1);
	}

	//声音音效设置改变后,改变正在播放声音的大小
	private static void OnSoundSetChange(int type)
	{
		// Type 0 is music and type 1 is effects; a type that was never played has no list, so
		// nothing changes.
		if(!dicAudioType.ContainsKey(type)) return;
		foreach(AudioSource sound in dicAudioType[type])
		{
			if(null == sound) continue;

			if(type == 0)
			{
				// For example, music at 0.5 set to 0 pauses a playing track and records it; set to
				// 0.3 afterwards, the track gets volume 0.3, leaves the list and Play starts it
				// again.
				if(musicVolume == 0f)
				{
					// A volume of zero pauses rather than stops, and raising it again resumes any
					// paused source.
					if(sound.isPlaying) pausedSources.Add(sound);
					sound.Pause();
				}
				else
				{
					sound.volume = musicVolume;
					if(pausedSources.Remove(sound))
					{
						sound.Play();
					}
				}
			}
			else if(type == 1)
			{
				if(null == sound) continue;
				
				if(effectVolume == 0f)
				{
					if(sound.isPlaying) pausedSources.Add(sound);
					sound.Pause();
				}
				else
				{
					sound.volume = effectVolume;
					if(pausedSources.Remove(sound))
					{
						sound.Play();
					}
				}
			}
		}
	}

	//播放音效
	//type  渠道
	//audioType 类型  0 背景音 1 UI特效 2 模型特效 3 障碍物特效 4 场景特效
	//isLoop 声音是否重复播放
	public static void PlayAudio(AudioClip clipTarget, ChannelType type, int audioType, bool isMulti = false, bool isLoop = false)
	{
		// At zero volume the sound is dropped rather than queued, so raising the volume later does
		// not start it.
		if(audioType == 0 && musicVolume == 0f) return;
		if(audioType == 1 && effectVolume == 0f) return;

		if(null == clipTarget) return;

		GameObject obj = GetChannel(type, isMulti);
		if(null == obj) 
		{
			return;
		}
		AudioSource sound = obj.GetComponent<AudioSource>();
		sound.clip = clipTarget;
		sound.loop = isLoop;
		sound.playOnAwake = false;
		sound.Play();
		// Every audio type other than 0 takes effectVolume here.
		sound.volume = (audioType == 0) ? musicVolume : effectVolume;

		// Recording the source lets OnSoundSetChange reach it when the volume changes.
		if (!dicAudioType.ContainsKey (audioType)) dicAudioType [audioType] = new List<AudioSource> ();
		dicAudioType[audioType].Add(sound);
	}

	//播放音效
	//type  渠道
	//audioType 类型  0 背景音 1 UI特效 2 模型特效 3 障碍物特效 4 场景特效
	//isLoop 声音是否重复播放
	public static void PlayAudio(ChannelType type, string clipName, int audioType = 1, bool isMulti = false, bool isLoop = false)
	{
		// The clip arrives through this callback; a result that is not an AudioClip becomes null
		// and is dropped by the null check in the other overload.
		LoaderInfo.CallBack cb = (target) => {
			AudioClip clipTarget = target as AudioClip;
			PlayAudio(clipTarget, type, audioType, isMulti, isLoop);
		};

		TFResources.LoadAudio(clipName, cb, false);
	}

	//获取当前可用声道
	private static GameObject GetChannel(ChannelType type, bool isMultiSound)
	{
		GameObject obj = null;
		if(dicAudioChannels.ContainsKey(type))
		{
			// The first idle source on the channel is reused, skipping destroyed entries.
			foreach(GameObject obj1 in dicAudioChannels[type])
			{
				if(null == obj1) continue;
				if(!obj1.GetComponent<AudioSource>().isPlaying)
				{
					obj = obj1;
					break;
				}
			}
			
			//当前声道都占用 且可用空间不足
			if(null == obj)
			{
				//多重声道继续创建 否则就直接替换当前声音
				if(curCount < maxAudioCount && isMultiSound)
				{
					curCount++;
					obj = new GameObject(type.ToString() + "_" + dicAudioChannels[type].Count);
					obj.transform.localPosition = Vector3.zero;
					obj.AddComponent<AudioSource>();
					dicAudioChannels[type].Add(obj);
				}
				else
				{
					// Without room, or with isMultiSound false, the first source is taken even
					// while playing, so its current clip is replaced.
					obj = dicAudioChannels[type][0];
				}
			}
		}
		else
		{
			// A new channel gets its first source only under the cap; otherwise null is returned
			// and PlayAudio plays nothing.
			if(curCount < maxAudioCount)
			{
				curCount++;
				dicAudioChannels[type] = new List<GameObject>();
				obj = new GameObject(type.ToString() + "_0");
				obj.transform.localPosition = Vector3.zero;
				obj.AddComponent<AudioSource>();
				dicAudioChannels[type].Add(obj);
			}
		}
		
		return obj;
	}

	public static void PlayButtonAudio(){
		PlayAudio(ChannelType.UI,"UI/btn_click",1);
	}

	public static void PlayClosePanelAudio(){
		PlayAudio(ChannelType.UI,"UI/guanbijiemian",1);
	}
}

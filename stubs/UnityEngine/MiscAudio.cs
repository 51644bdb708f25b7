// Stand-in for the Unity engine's AudioClip, AudioSource, AudioListener and ParticleSystem: a clip is silent and has its length; a source keeps its settings and plays its clip in real time, to the clip's end unless it loops; no sound or particle is made.
namespace UnityEngine
{
	public partial class AudioClip
	{
		/// <summary>The clip's length in seconds.</summary>
		public float length { get; internal set; }
	}

	public partial class AudioSource
	{
		float startedAt;
		bool playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;

		/// <summary>From Play until Pause, or until the clip's end when it does not loop; sound is not slowed by Time.timeScale.</summary>
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
		}

		/// <summary>Plays the clip from its start.</summary>
		public void Play()
		{
			playing = true;
			startedAt = Time.unscaledTime;
		}

		public void Pause()
		{
			playing = false;
		}
	}

	public partial class AudioListener
	{
		/// <summary>The volume of all sound, 0 to 1.</summary>
		public static float volume { get; set; } = 1f;
	}

	public partial class ParticleSystem
	{
		public float startRotation { get; set; }

		/// <summary>Starts emitting; nothing is emitted here.</summary>
		public void Play()
		{
		}
	}
}

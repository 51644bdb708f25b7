// Stand-in for the Unity engine's AudioSource, AudioListener and ParticleSystem: they keep their settings and playing state; no sound or particle is made.
namespace UnityEngine
{
	public partial class AudioSource
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;

		/// <summary>From Play until Pause.</summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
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

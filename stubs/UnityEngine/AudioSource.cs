// Stand-in for the Unity engine's AudioSource: plays nothing, but keeps its settings and reports playing until the
// clip's length has passed (a looping source plays until stopped).
namespace UnityEngine
{
	/// <summary>A sound player on an object.</summary>
	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private float m_Time;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public int priority { get; set; } = 128;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		/// <summary>Starts the clip from its beginning (nothing happens without a clip).</summary>
		public void Play()
		{
			m_Playing = clip != null;
			m_Time = 0f;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Time = 0f;
		}

		internal override void ResetForCopy()
		{
			m_Playing = false;
		}

		internal override void Tick(float deltaTime)
		{
			if (m_Playing && !loop)
			{
				m_Time += deltaTime;
				if (clip == null || m_Time >= clip.length)
				{
					Stop();
				}
			}
		}
	}
}

// Stand-in for the Orthello 2D sprite kit's OTAnimatingSprite: a sprite that plays an OTAnimation's frames at
// the animation's frame rate, looping, once, or once backward, and can be paused, resumed and stopped.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sprite that plays an animation: each engine frame it moves on by the time passed at the
/// animation's fps and shows that frame. A one-shot play ends on its last frame and isPlaying turns
/// false.</summary>
public class OTAnimatingSprite : OTSprite
{
	private OTAnimation m_Animation;
	private string m_strFrameset = "";
	private bool m_bPlaying;
	private bool m_bPaused;
	private bool m_bLooping = true;
	private bool m_bBackward;
	private float m_fTime;
	private int m_iPlayFrame;

	/// <summary>The animation the sprite plays.</summary>
	public new OTAnimation animation
	{
		get { return m_Animation; }
		set { m_Animation = value; }
	}

	/// <summary>True while an animation plays (paused counts as playing); false once a one-shot play has
	/// ended or Stop was called.</summary>
	public bool isPlaying
	{
		get { return m_bPlaying; }
	}

	/// <summary>Plays the frameset of that name over and over (the whole animation if there is none).</summary>
	public void Play(string framesetName)
	{
		StartPlay(framesetName, true, false);
	}

	/// <summary>Plays the frameset of that name over and over (the whole animation if there is none).</summary>
	public void PlayLoop(string framesetName)
	{
		StartPlay(framesetName, true, false);
	}

	/// <summary>Plays the frameset of that name once, ending on its last frame.</summary>
	public void PlayOnce(string framesetName)
	{
		StartPlay(framesetName, false, false);
	}

	/// <summary>Plays the frameset of that name once from its last frame back to its first.</summary>
	public void PlayOnceBackward(string framesetName)
	{
		StartPlay(framesetName, false, true);
	}

	/// <summary>Holds the animation on its current frame.</summary>
	public void Pauze()
	{
		m_bPaused = true;
	}

	/// <summary>Goes on playing after Pauze.</summary>
	public void Resume()
	{
		m_bPaused = false;
	}

	/// <summary>Stops playing; the current frame stays shown.</summary>
	public void Stop()
	{
		m_bPlaying = false;
		m_bPaused = false;
	}

	/// <summary>Jumps to frame number index of what is playing (of the current frameset, else of the
	/// whole animation) and shows it.</summary>
	public void ShowFrame(int index)
	{
		List<KeyValuePair<OTContainer, int>> frames = PlayFrames();
		if (frames.Count == 0)
		{
			return;
		}
		m_iPlayFrame = Mathf.Clamp(index, 0, frames.Count - 1);
		float fps = Fps();
		int step = m_bBackward ? frames.Count - 1 - m_iPlayFrame : m_iPlayFrame;
		m_fTime = fps > 0 ? step / fps : 0;
		ApplyFrame(frames);
	}

	/// <summary>Shows the current animation frame now instead of on the next engine frame.</summary>
	public void ForceUpdate()
	{
		ApplyFrame(PlayFrames());
	}

	/// <summary>The frame now shown.</summary>
	public OTContainer.Frame CurrentFrame()
	{
		if (spriteContainer == null)
		{
			return new OTContainer.Frame { index = -1 };
		}
		return spriteContainer.GetFrame(frameIndex);
	}

	protected override void Update()
	{
		base.Update();
		if (!m_bPlaying || m_bPaused)
		{
			return;
		}
		List<KeyValuePair<OTContainer, int>> frames = PlayFrames();
		if (frames.Count == 0)
		{
			return;
		}
		m_fTime += Time.deltaTime;
		int step = (int)(m_fTime * Fps());
		int cycle = Cycle(frames.Count);
		if (!m_bLooping && step >= cycle)
		{
			step = cycle - 1;
			m_bPlaying = false;
		}
		step %= cycle;
		m_iPlayFrame = FrameOfStep(step, frames.Count);
		ApplyFrame(frames);
	}

	/// <summary>Starts playing a frameset from its first frame (its last when backward).</summary>
	private void StartPlay(string framesetName, bool looping, bool backward)
	{
		m_strFrameset = framesetName ?? "";
		m_bLooping = looping;
		m_bBackward = backward;
		m_bPlaying = true;
		m_bPaused = false;
		m_fTime = 0;
		List<KeyValuePair<OTContainer, int>> frames = PlayFrames();
		m_iPlayFrame = FrameOfStep(0, frames.Count);
		ApplyFrame(frames);
	}

	/// <summary>The number of steps in one pass: frames forward, and back again for a ping-pong set.</summary>
	private int Cycle(int count)
	{
		OTAnimationFrameset frameset = CurrentFrameset();
		if (frameset != null && frameset.pingPong && count > 2)
		{
			return count * 2 - 2;
		}
		return count;
	}

	/// <summary>The frame number shown at a step of the pass.</summary>
	private int FrameOfStep(int step, int count)
	{
		if (count == 0)
		{
			return 0;
		}
		int frame = step < count ? step : Cycle(count) - step;
		return m_bBackward ? count - 1 - frame : frame;
	}

	private float Fps()
	{
		return m_Animation == null ? 0 : m_Animation.fps;
	}

	private OTAnimationFrameset CurrentFrameset()
	{
		return m_Animation == null ? null : m_Animation.GetFrameset(m_strFrameset);
	}

	/// <summary>The (container, container frame index) of every frame played: the current frameset's, or
	/// the whole animation's when the frameset is not found.</summary>
	private List<KeyValuePair<OTContainer, int>> PlayFrames()
	{
		List<KeyValuePair<OTContainer, int>> frames = new List<KeyValuePair<OTContainer, int>>();
		if (m_Animation == null || m_Animation.framesets == null)
		{
			return frames;
		}
		OTAnimationFrameset current = CurrentFrameset();
		foreach (OTAnimationFrameset frameset in m_Animation.framesets)
		{
			if (frameset == null || (current != null && frameset != current))
			{
				continue;
			}
			OTContainer container = frameset.container != null ? frameset.container : spriteContainer;
			for (int i = 0; i < frameset.frameCount; i++)
			{
				frames.Add(new KeyValuePair<OTContainer, int>(container, frameset.ContainerFrameIndex(container, i)));
			}
		}
		return frames;
	}

	/// <summary>Shows the current play frame on the sprite.</summary>
	private void ApplyFrame(List<KeyValuePair<OTContainer, int>> frames)
	{
		if (m_iPlayFrame < 0 || m_iPlayFrame >= frames.Count)
		{
			return;
		}
		KeyValuePair<OTContainer, int> frame = frames[m_iPlayFrame];
		if (frame.Key != null)
		{
			spriteContainer = frame.Key;
		}
		if (frame.Value >= 0)
		{
			frameIndex = frame.Value;
		}
	}
}

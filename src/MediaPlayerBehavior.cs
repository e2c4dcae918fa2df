using UnityEngine;
using System.Collections;

/// <summary>
/// The component on the loader's MainDriver object that plays the cutscenes for MediaPlayer.
/// No movie is drawn: a video runs its course by the next frame and then reports its end to
/// MediaPlayer, so the flows that wait on it go on.
/// </summary>
public class MediaPlayerBehavior : MonoBehaviour
{
	/// Counts the videos started, so only the latest one reports its end.
	private int m_iPlayCount = 0;

	public void PlayVideo(string fileName)
	{
		m_iPlayCount++;
		StartCoroutine(WaitForVideoEnd(m_iPlayCount));
	}

	private IEnumerator WaitForVideoEnd(int playNumber)
	{
		yield return null;
		if (playNumber == m_iPlayCount)
		{
			MediaPlayer.getInstance().OnVideoFinished();
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the full-screen cutscenes. playVideo hands the video to the MediaPlayerBehavior on the
/// loader's MainDriver object; when it ends, EVENT_CUTSCENE_VIDEO_FINISHED is raised, and when
/// the player closes it early (closeVideo), EVENT_CUTSCENE_VIDEO_CLOSED. Both carry a Hashtable
/// whose "index" is the index string given to playVideo.
/// </summary>
public class MediaPlayer
{
	private static MediaPlayer m_instance = null;

	private bool m_bIsVideoPlaying = false;
	private bool m_bShowSkipButtonOnVideo = false;
	private string m_strVideoIndex = string.Empty;

	public static MediaPlayer getInstance()
	{
		if (m_instance == null)
		{
			m_instance = new MediaPlayer();
		}
		return m_instance;
	}

	/// <summary>
	/// True from playVideo until the video ends or is closed.
	/// </summary>
	public bool isVideoPlaying
	{
		get { return m_bIsVideoPlaying; }
	}

	/// <summary>
	/// True while a video that offers a skip button is playing.
	/// </summary>
	public bool showSkipButtonOnVideo
	{
		get { return m_bShowSkipButtonOnVideo; }
	}

	/// <summary>
	/// Plays the cutscene file (a name under persistentDataPath/cutscene). The index string comes
	/// back in the finished or closed event.
	/// </summary>
	public void playVideo(string fileName, string index, MediaPlayerBehavior player, bool showSkipButton)
	{
		m_strVideoIndex = index;
		m_bIsVideoPlaying = true;
		m_bShowSkipButtonOnVideo = showSkipButton;
		Debug.Log("Playing video " + fileName + " (index " + index + ")");
		player.PlayVideo(fileName);
	}

	/// <summary>
	/// Stops the playing video and raises EVENT_CUTSCENE_VIDEO_CLOSED.
	/// </summary>
	public void closeVideo()
	{
		if (m_bIsVideoPlaying)
		{
			EndVideo(EventId.EVENT_CUTSCENE_VIDEO_CLOSED);
		}
	}

	/// <summary>
	/// Called by MediaPlayerBehavior when the playing video reaches its end.
	/// </summary>
	public void OnVideoFinished()
	{
		if (m_bIsVideoPlaying)
		{
			EndVideo(EventId.EVENT_CUTSCENE_VIDEO_FINISHED);
		}
	}

	/// <summary>
	/// The state is cleared before the event, so a listener may start the next video.
	/// </summary>
	private void EndVideo(EventId eventId)
	{
		m_bIsVideoPlaying = false;
		m_bShowSkipButtonOnVideo = false;
		Hashtable parameters = new Hashtable();
		parameters.Add("index", m_strVideoIndex);
		EventHandler.SharedInstance().TriggerEvent(eventId, parameters);
	}
}

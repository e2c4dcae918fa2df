// Stand-in for Stan's Assets' FB_APIResult: the outcome of a Facebook request, sent as an event's data.
/// <summary>
/// Whether a Facebook request succeeded, and the server's answer or the error.
/// </summary>
public class FB_APIResult
{
	private readonly bool m_isSucceeded;
	private readonly string m_responce;

	public FB_APIResult(bool isSucceeded, string responce)
	{
		m_isSucceeded = isSucceeded;
		m_responce = responce;
	}

	public bool IsSucceeded
	{
		get { return m_isSucceeded; }
	}

	/// The answer (the plugin's own spelling).
	public string responce
	{
		get { return m_responce; }
	}
}

// Stand-in for the Unity engine's TextAsset: a text file's contents as an asset.
using System.Text;

namespace UnityEngine
{
	/// The contents of a text file.
	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;

		public TextAsset(string text)
		{
			m_bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
		}

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
		}

		/// The file's text (UTF-8, without a byte-order mark).
		public string text
		{
			get { return AssetFiles.DecodeText(m_bytes); }
		}

		/// The file's raw bytes.
		public byte[] bytes
		{
			get { return m_bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}

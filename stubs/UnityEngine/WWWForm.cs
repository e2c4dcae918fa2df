// Stand-in for the Unity engine's WWWForm: the parts of a form that WWW posts as multipart/form-data.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
	/// A form to post with WWW.
	public class WWWForm
	{
		/// One file field of the form.
		private class Part
		{
			public string field;
			public byte[] contents;
			public string fileName;
			public string mimeType;
		}

		private readonly List<Part> m_parts = new List<Part>();

		/// Adds a file's bytes under fieldName.
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			Part part = new Part();
			part.field = fieldName;
			part.contents = contents;
			part.fileName = fileName ?? fieldName + ".dat";
			part.mimeType = mimeType ?? "application/octet-stream";
			m_parts.Add(part);
		}

		/// The body to post (made anew for each request).
		internal HttpContent CreateContent()
		{
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (Part part in m_parts)
			{
				ByteArrayContent file = new ByteArrayContent(part.contents);
				file.Headers.ContentType = new MediaTypeHeaderValue(part.mimeType);
				content.Add(file, part.field, part.fileName);
			}
			return content;
		}
	}
}

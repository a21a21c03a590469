using System.Collections.Generic;
using System.IO;

namespace CI.HttpClient
{
	/// <summary>
	/// ContentReadAction tells the reader whether to treat this content as a single body or as
	/// multiple parts.
	/// </summary>
	public interface IHttpContent
	{
		/// <summary>
		/// What kind of action to use when getting content
		/// </summary>
		ContentReadAction ContentReadAction { get; }

		/// <summary>
		/// Get the headers for the http content
		/// </summary>
		IDictionary<string, string> Headers { get; }

		/// <summary>
		/// Get the length of the content
		/// </summary>
		long GetContentLength();

		/// <summary>
		/// Get the content type header
		/// </summary>
		string GetContentType();

		/// <summary>
		/// Read the bytes as a stream
		/// </summary>
		Stream ReadAsStream();
	}
}

using System.Collections.Generic;

/// <summary>
/// What an INativeHttpCall sends: the URL, the body to post (null for a GET) and the headers.
/// </summary>
public class HttpCallRequest
{
	public HttpCallRequest(string url, byte[] data, Dictionary<string, string> headers)
	{
		Url = url;
		Data = data;
		Headers = headers;
	}

	public byte[] Data { get; private set; }

	public Dictionary<string, string> Headers { get; private set; }

	public string Url { get; private set; }
}

using System;
using UnityEngine;

/// <summary>
/// Receives the outcome of an INativeHttpCall: the native call fills it in, then sends it
/// native_completed or native_failed, and it tells its listener.
/// </summary>
public class HttpCallResponse : MonoBehaviour
{
	public enum HttpStatus
	{
		None = 0,
		OK = 200
	}

	public enum NetworkErrors
	{
		None,
		ExceptionThrown
	}

	public event Action<HttpCallResponse> on_finished_event;

	public byte[] Data { get; set; }

	public NetworkErrors ErrorCode { get; set; }

	public string ErrorStr { get; set; }

	public HttpStatus StatusCode { get; set; }

	private void native_completed()
	{
		if (on_finished_event != null)
			on_finished_event(this);
	}

	private void native_failed()
	{
		native_completed();
	}
}

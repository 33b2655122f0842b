using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A call to the game's server: posts m_server_data as a JSON body to BaseUrl and hands the
/// decoded JSON answer (or an ERROR_STR_KEY entry when the call failed) to process_server_response.
/// BaseUrl comes from the GC_SERVER_URL setting (environment), by default a server on this machine.
/// </summary>
public abstract class GCServerCall
{
	public const string SERVER_URL_SETTING = "GC_SERVER_URL";
	public const string DEFAULT_SERVER_URL = "http://127.0.0.1:8088/";

	protected const string SUCCESS_KEY = "success";
	protected const string DATA_KEY = "data";
	protected const string ERROR_STR_KEY = "error_str";

	protected Action<object> m_call_finished;
	protected Hashtable m_server_data = new Hashtable();

	private INativeHttpCall m_native_call;

	protected GCServerCall()
	{
		BaseUrl = Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
		if (string.IsNullOrEmpty(BaseUrl))
			BaseUrl = DEFAULT_SERVER_URL;
		else if (!BaseUrl.EndsWith("/"))
			BaseUrl += "/";
	}

	public string BaseUrl { get; set; }

	public Action<object> CallFinished { set { m_call_finished = value; } }

	protected bool Connect()
	{
		string json = JSONUtility.encode_json(m_server_data);
		if (json == null)
			return false;

		HttpCallResponse response = new GameObject("GCServerCall").AddComponent<HttpCallResponse>();
		response.on_finished_event += on_response;
		m_native_call = new WWWHttpCall();
		m_native_call.connect(new HttpCallRequest(BaseUrl, Encoding.UTF8.GetBytes(json),
			new Dictionary<string, string> { { "Content-Type", "application/json" } }), response);
		return true;
	}

	private void on_response(HttpCallResponse response)
	{
		Hashtable ret_data = null;
		if (response.ErrorCode == HttpCallResponse.NetworkErrors.None && response.StatusCode == HttpCallResponse.HttpStatus.OK && response.Data != null)
			ret_data = JSONUtility.decode_json(Encoding.UTF8.GetString(response.Data)) as Hashtable;

		if (ret_data == null || !(ret_data[SUCCESS_KEY] is bool))
		{
			ret_data = new Hashtable();
			ret_data[ERROR_STR_KEY] = response.ErrorStr ?? ("Server answer not understood, HTTP status " + (int)response.StatusCode);
		}

		m_native_call.remove_native_call(response);
		UnityEngine.Object.Destroy(response.gameObject);
		process_server_response(ret_data);
	}

	protected abstract void process_server_response(Hashtable ret_data);
}

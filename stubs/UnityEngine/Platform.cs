// Part of the stand-in for the Unity engine: web requests, the Android Java bridge (recorded, not
// run) and the social platform hook.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// A real HTTP request on a background task; a coroutine can yield it until isDone.
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();

		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		byte[] m_bytes = new byte[0];
		string m_error;
		volatile bool m_done;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData is null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData is not null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				if (headers is not null)
					foreach (var header in headers)
						if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content is not null)
							request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
						else
							request.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			catch (Exception e)
			{
				m_error = e.Message;
				m_done = true;
				return;
			}
			Task.Run(() => fetch(request));
		}

		public bool isDone => m_done;
		// Null on success, else "404 Not Found" or the failure's message.
		public string error => m_done ? m_error : null;
		public byte[] bytes => m_done ? m_bytes : new byte[0];

		async Task fetch(HttpRequestMessage request)
		{
			try
			{
				using HttpResponseMessage response = await s_client.SendAsync(request, m_cancel.Token);
				m_bytes = await response.Content.ReadAsByteArrayAsync(m_cancel.Token);
				if (!response.IsSuccessStatusCode)
					m_error = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			finally
			{
				request.Dispose();
				m_done = true;
			}
		}

		public void Dispose() { m_cancel.Cancel(); }
	}

	public readonly record struct AndroidJavaCall(string class_name, string method, object[] args);

	// No Java here: each call is recorded in EngineHost.android_calls and logged. Results are
	// default values, except that an AndroidJavaObject result is a new stand-in object, so chained
	// calls go on.
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_class_name;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_class_name = className;
			record("<init>", args);
		}

		// Not recorded: a class, or an object a call returned.
		protected AndroidJavaObject(string className)
		{
			m_class_name = className;
		}

		public void Call(string methodName, params object[] args) => record(methodName, args);
		public void CallStatic(string methodName, params object[] args) => record(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => result<T>(methodName, args);
		public void Dispose() { }

		T result<T>(string name, object[] args)
		{
			record(name, args);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(m_class_name + "." + name + "()");
			return default;
		}

		void record(string method, object[] args)
		{
			args ??= new object[0];
			EngineHost.android_calls.Add(new AndroidJavaCall(m_class_name, method, args));
			Debug.Log("AndroidJava " + m_class_name + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => a?.ToString() ?? "null")) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// The engine's local platform until the sign-in plug-in sets another: it has no accounts, so a
	// sign-in through it fails.
	public static class Social
	{
		sealed class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public void Authenticate(Action<bool> callback) => callback(false);
		}

		internal static readonly ISocialPlatform s_local = new LocalPlatform();
		public static ISocialPlatform Active { get; set; } = s_local;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWHttpCall : INativeHttpCall
{
    public const int DEFAULT_TIMEOUT = 10;
    
    protected HttpCallRequest       m_request;
    protected HttpCallResponse      m_response;
    protected WWW                   m_www;

    public void complete(HttpCallResponse response)
    {
        response.Data = m_www.bytes;
		response.StatusCode = HttpCallResponse.HttpStatus.OK;
    }

    public void complete_with_error(HttpCallResponse response)
    {
        int error_code = 0;

        // A numeric error string becomes the HTTP status, so "404" sets StatusCode to
        // (HttpStatus)404. Any other text, including null, is recorded as an exception error, and
        // the text goes into ErrorStr.
        if (int.TryParse(m_www.error, out error_code))
        {
            response.StatusCode = (HttpCallResponse.HttpStatus)error_code;
        }
        else
        {
            response.ErrorCode = HttpCallResponse.NetworkErrors.ExceptionThrown;
            response.ErrorStr = m_www.error;
        }
    }
    
    public void connect(HttpCallRequest request, HttpCallResponse response)
    {
        // With neither object there is nowhere to report, so the call simply returns. A null
        // request alone is reported through the response.
        if (request == null && response == null)
        {
            return;
        }
        
        if (request == null)
        {
            response.ErrorCode = HttpCallResponse.NetworkErrors.ExceptionThrown;
            response.ErrorStr = "Request object passed was null";
            
            response.SendMessage("native_failed");
            return;
        }
        
        m_request = request;
        m_response = response;
        
        CoroutineManager.Instance.start_coroutine(this, "WWWHttpCall", run_connection());
    }
    
    public int default_timeout() { return DEFAULT_TIMEOUT; }
    
    public void remove_native_call(HttpCallResponse response)
    {
        m_response = null;
        m_request = null;
        m_www = null;
    }

    protected IEnumerator run_connection()
    {
        m_www = new WWW(m_request.Url, m_request.Data, m_request.Headers);
        yield return m_www;

        // Any non-empty error counts as failure. The message name tells the response which path
        // was taken.
        bool failed = !string.IsNullOrEmpty(m_www.error);
        if (failed)
            complete_with_error(m_response);
        else
            complete(m_response);
        m_response.SendMessage(failed ? "native_failed" : "native_completed");
    }
}

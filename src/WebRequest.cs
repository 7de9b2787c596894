/*
 * Performs one POST on its own thread. The URL comes from GAME_SERVER_URL or a local default, with
 * the scheme switched to https when IsHttps is set, and Path is added to it. RequestData is sent
 * as UTF-8 JSON, and the reply text goes into ResponseData. Any failure other than a thread abort
 * puts the exception message into ResponseData and leaves State at -1.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Achievements;

/// <summary>
/// One request of WebServiceClient, posted on its own thread. State: 0 pending, 1 answered, -1 failed.
/// </summary>
public class WebRequest
{
    public bool IsHttps;
    public string Path;
    public string RequestData;
    public WebServiceClient.ResponseHandler ResponseCallback;
    public int State;
    public Thread Thread;
    public int Retry;
    public string ResponseData;

    public void ThreadProcess()
    {
        int state = -1;
        try
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";
            if (IsHttps)
                url = "https" + url.Substring(url.IndexOf(':'));
            HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url + Path);
            request.Method = "POST";
            request.ContentType = "application/json";
            byte[] body = Encoding.UTF8.GetBytes(RequestData);
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);

            WebResponse response;
            try { response = request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = e.Response; }   // an error status still has a body

            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                ResponseData = reader.ReadToEnd();
            // This is reached only after a whole body was read, including bodies of error
            // statuses, so 1 means the server answered, not that the call succeeded.
            state = 1;
        }
        catch (Exception e) when (!(e is ThreadAbortException))
        {
            ResponseData = e.Message;
        }
        // Set last: ProcessResponse reads ResponseData once State is not 0.
        State = state;
    }
}

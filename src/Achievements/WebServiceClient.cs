/*
 * Sends requests on worker threads and hands their responses back one at a time, oldest first,
 * each time the caller polls ProcessResponse. Callers fill the shared fields dictionary, send it
 * as JSON and clear it before the next request. ProcessResponse reads a request's State as 0 for
 * pending and -1 for failure, and treats any other value as done. A failed request is restarted
 * automatically a limited number of times. After that, the retry callback chooses between
 * RetryRequest and DropRequest.
 */
using System.IO;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

namespace Achievements
{
    public class WebServiceClient : Singleton<WebServiceClient>
    {
        public delegate void RetryHandler();
        public delegate int ResponseHandler(string responseData);

        public RetryHandler RetryCallback
        {
            get { return retryCallback; }
            set { retryCallback = value; }
        }

        public void AddField(string key, string value)
        {
            // Dictionary.Add throws on a key that is already present, so ClearFields must run
            // between requests that reuse a key.
            fields.Add(key, value);
        }

        public void ClearFields()
        {
            fields.Clear();
        }

        public void SendRequest(string path, WebServiceClient.ResponseHandler responseCallback, bool isHttps = false)
        {
            // The fields are serialized when sent, so clearing them afterwards does not change the
            // queued request.
            string requestData = JsonFx.Json.JsonWriter.Serialize(fields);
            SendRequest(requestData, path, responseCallback, isHttps);
        }

        public void SendRequest(string requestData, string path, WebServiceClient.ResponseHandler responseCallback, bool isHttps = false)
        {

            Debug.Log("WebService Request : \n" + path);

            WebRequest request = new WebRequest();

            request.IsHttps = isHttps;
            request.Path = path;
            request.RequestData = requestData;
            request.ResponseCallback = responseCallback;
            request.State = 0;
            request.Thread = new Thread(request.ThreadProcess);

            // The request is queued before its thread starts, so polling can always find it once
            // it finishes.
            requestList.Add(request);

            request.Thread.Start();
        }


        /// <summary>
        /// Only the oldest request is checked, so one that finished later waits behind an earlier
        /// one still pending. The method returns 0 while waiting, -1 on failure, and otherwise the
        /// response callback's value.
        /// </summary>
        public int ProcessResponse()
        {
            if (requestList.Count == 0)
            
                return 0;
            



            WebRequest request = (WebRequest)requestList[0];
            if (request.State == 0)
            {
                return 0;
            }
            Debug.Log("WebService Response : \n" + request.ResponseData);
            if (request.State == -1)
            {
                // State is set back to 0 so the next poll treats the restarted request as pending.
                request.State = 0;
                request.Thread.Abort();
                request.Thread = null;

                // Starting from a Retry of 0, restarts happen at 0, 1 and 2, so there are four
                // attempts in all before the callback is asked.
                if (request.Retry < 3)
                {
                    request.Retry++;
                    request.Thread = new Thread(request.ThreadProcess);
                    request.Thread.Start();
                    return -1;
                }
                else
                {
                    

                    // The failed request stays first in the list for RetryRequest or DropRequest;
                    // with no retry callback it is dropped.
                    if (RetryCallback != null)
                        RetryCallback();
                    else
                        DropRequest();
                }

                return -1;
            }

            // The request stays queued until its callback has run, and the callback's return value
            // becomes this method's result.
            int result = request.ResponseCallback(request.ResponseData);

            if (request.Thread != null)
            {
                request.Thread.Abort();
                request.Thread = null;
            }

            requestList.RemoveAt(0);

            return result;
        }


        public void RetryRequest()
        {

            if (requestList.Count == 0)
            
                return ;
            



            WebRequest request = (WebRequest)requestList[0];
            if (request != null)
            {
                // Retry goes back to 0 so the request gets a fresh set of automatic retries. State
                // was already set to 0 when the failure was handled.
                request.Retry = 0;
                request.Thread = new Thread(request.ThreadProcess);
                request.Thread.Start();
            }
        }

        public void DropRequest()
        {
            // Does nothing on an empty queue.
            if (requestList.Count > 0)
                requestList.RemoveAt(0);
        }

        #region 변수들

        private WebServiceClient.RetryHandler retryCallback;
        //웹통신중에 필요한 파라매터 변수
        Dictionary<string, string> fields = new Dictionary<string, string>();

        /// <summary>
        /// Holds WebRequest objects, oldest at index 0. Only index 0 is ever read or removed.
        /// </summary>
        ArrayList requestList = new ArrayList();

        #endregion
    }

}

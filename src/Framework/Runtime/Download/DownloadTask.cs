/*
 * Runs one HTTP GET for a DownloadInfo and writes the body to its SavePath, reporting the outcome
 * through flags that DownloadManager polls. Download starts an asynchronous request, and
 * EndGetResponse runs as its callback, which may be on another thread, so the flags are set there
 * and read later. Every path that ends an attempt sets IsFinish, and failures also set IsError
 * with Message and StackTrace. Close only sets a flag, which EndGetResponse checks before reading
 * the body. Clear closes the response, aborts the request and resets all state for reuse.
 */
using System;
using System.IO;
using System.Net;

namespace Framework.Runtime.Download
{
    /// <summary>
    /// 下载任务
    /// </summary>
    public class DownloadTask : IReference
    {
        /// <summary>
        /// Kept so Clear can close the response and abort the request of a task that is pooled.
        /// </summary>
        private HttpWebRequest httpRequest;
        private HttpWebResponse httpResponse;

        public DownloadInfo DownloadData { get; private set; }

        /// <summary>
        /// True when the attempt failed; only meaningful once IsFinish is true.
        /// </summary>
        public bool IsError { get; private set; }
        //整个下载过程
        public bool IsFinish { get; private set; }
    
        /// <summary>
        /// Set by Close; EndGetResponse checks it only after a successful status, just before
        /// reading the body.
        /// </summary>
        public bool IsClose { get; private set; }

        public string Message { get; private set; }

        public string StackTrace { get; private set; }

        /// <summary>
        /// Binds the info, clears IsClose and starts the request.
        /// </summary>
        public void Download(DownloadInfo info)
        {
            IsClose = false;

            DownloadData = info;
            BeginRequest();
        }

        public void Clear()
        {
            // Both are set to null so a pooled task holds no connection.
            if (httpResponse != null)
            {
                httpResponse.Close();
                httpResponse = null;
            }
            if (httpRequest != null)
            {
                httpRequest.Abort();
                httpRequest = null;
            }

            DownloadData = null;
            Message = null;
            IsClose = false;
            StackTrace = null;
            IsError = false;
            IsFinish = false;
        }

        public void Close()
        {
            IsClose = true;
        }

        private void BeginRequest()
        {

            try
            {
                // A bad URL throws here; the failure is recorded and no request is sent.
                httpRequest = WebRequest.Create(DownloadData.WebUrl) as HttpWebRequest;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                StackTrace = ex.StackTrace;

                IsError = true;
                IsFinish = true;
                return;
            }
            httpRequest.KeepAlive = false;
            // Both timeouts are in milliseconds: 20000 is 20 seconds.
            httpRequest.Timeout = 20000;
            httpRequest.ReadWriteTimeout = 20000;
            httpRequest.Method = "GET";
            httpRequest.ContentType = "application/x-www-form-urlencoded";

            BeginGetResponse();
        }

        private void BeginGetResponse()
        {
            try
            {
                // Returns at once; EndGetResponse runs when a response or an error is ready.
                httpRequest.BeginGetResponse(EndGetResponse, null);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                StackTrace = ex.StackTrace;

                IsError = true;
                IsFinish = true;
            }
        }

        private void EndGetResponse(IAsyncResult result)
        {
            try
            {
                // HTTP error statuses reach this catch as a WebException and are recorded as a
                // failed attempt.
                httpResponse = (HttpWebResponse)httpRequest.EndGetResponse(result);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                StackTrace = ex.StackTrace;

                IsError = true;
                IsFinish = true;
                return;
            }
            // Only 200 and 206 count as success; any other status fails the attempt and Message
            // names it.
            var isErrorCode = IsErrorCode(httpResponse.StatusCode);
            if (isErrorCode)
            {
                StackTrace = string.Empty;
                IsError = true;
                IsFinish = true;

                Message = Utility.TextAPI.Format("StatusCode:{0}", httpResponse.StatusCode);
                return;
            }
            // A closed task skips reading and writing and finishes without error.
            if (IsClose)
            {
                IsFinish = true;
                return;
            }
            var stream = httpResponse.GetResponseStream();
            if (stream == null)
            {
                StackTrace = string.Empty;
                IsError = true;
                IsFinish = true;

                Message = "GetResponseStream() == null";
                return;
            }
            if (File.Exists(DownloadData.SavePath))
            {
                File.Delete(DownloadData.SavePath);
            }
            //把流信息写到文件中
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            File.WriteAllBytes(DownloadData.SavePath, buffer.ToArray());
            stream.Close();

            IsFinish = true;
        }

        private bool IsErrorCode(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.OK:
                    return false;
                case HttpStatusCode.PartialContent://返回206，断点续传
                    return false;

            }
            return true;
        }
    }
}

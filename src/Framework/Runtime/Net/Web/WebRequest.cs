/*
 * Carries one packet through an asynchronous HttpWebRequest and reports the outcome through
 * StatusCode, which WebManager polls each frame. Send sets StatusCode to Wait and starts the
 * chain: BeginRequest, then for a POST with a body BeginGetRequestStream and EndGetRequestStream,
 * then BeginGetResponse and EndGetResponse. If any stage fails, it records the exception message
 * and stack trace, sets an error code naming that stage, and ends the chain. The End callbacks run
 * on thread-pool threads, so these properties are written off the frame loop while the manager
 * reads them. Clear closes the response, aborts the request and resets every field for reuse.
 */
using System;
using System.IO;
using System.Net;
using Framework.Runtime.Net.Web;
using Utility;

namespace Framework.Runtime.Net.Web {
    /// <summary>
    /// 请求操作
    /// </summary>
    public class WebRequest : IReference {
        private HttpWebRequest httpRequest;
        private HttpWebResponse httpResponse;

        /// <summary>
        /// Set by Close from the manager. It does not abort the request; it only changes how the
        /// finished request is handled.
        /// </summary>
        public bool IsClose { get; private set; } = false;
        public string RecvData { get; private set; }
        public Packet Packet { get; private set; }
        public string Message { get; private set; }
        public string StackTrace { get; private set; }
        public EErrorCode StatusCode { get; private set; }

        public void Send(Packet packet) {
            IsClose = false;
            Packet = packet;
            // Wait marks the request as running, so WebManager skips it until a later stage
            // overwrites the code.
            StatusCode = EErrorCode.Wait;
            BeginRequest();
        }

        /// <summary>
        /// Closing the response and aborting the request here means a reused instance starts with
        /// no open connection.
        /// </summary>
        public void Clear() {
            if (httpResponse != null) {
                httpResponse.Close();
                httpResponse = null;
            }

            if (httpRequest != null) {
                httpRequest.Abort();
                httpRequest = null;
            }

            Packet = null;
            Message = null;
            IsClose = false;
            RecvData = null;
            StackTrace = null;
            StatusCode = EErrorCode.None;
        }

        public void Close() {
            IsClose = true;
        }

        private void BeginRequest() {
            try {
                httpRequest = System.Net.WebRequest.Create(Packet.WebUrl) as HttpWebRequest;
            }
            catch (Exception exception) {
                Message = exception.Message;
                StackTrace = exception.StackTrace;
                StatusCode = EErrorCode.UriError;
                return;
            }

            httpRequest.KeepAlive = false;
            // TimeOut is in seconds and is converted to milliseconds for both the response timeout
            // and the stream read/write timeout; for example, 10 becomes 10000.
            httpRequest.Timeout = Packet.TimeOut * 1000;
            httpRequest.ReadWriteTimeout = Packet.TimeOut * 1000;
            httpRequest.Method = Packet.Method;
            // SendMsg is written as UTF-8 exactly as given and is labelled as form-encoded.
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            if (Packet.Method == "GET") {
                BeginGetResponse();
                return;
            }

            if (Packet.Method == "POST") {
                // A POST with an empty body skips the request stream and goes straight to the
                // response.
                if (string.IsNullOrEmpty(Packet.SendMsg)) {
                    BeginGetResponse();
                }
                else {
                    BeginGetRequestStream();
                }

                return;
            }
        }

        private void BeginGetRequestStream() {
            try {
                httpRequest.BeginGetRequestStream(EndGetRequestStream, null);
            }
            catch (Exception exception) {
                Message = exception.Message;
                StackTrace = exception.StackTrace;
                StatusCode = EErrorCode.BeginGetRequestStream;
            }
        }

        private void EndGetRequestStream(IAsyncResult asyncResult) {
            Stream requestStream = null;
            try {
                //  获取Stream
                requestStream = httpRequest.EndGetRequestStream(asyncResult);

                //  写入打包数据
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(Packet.SendMsg);
                requestStream.Write(bytes, 0, bytes.Length);
                // The request stream is closed before BeginGetResponse, because HttpWebRequest
                // needs the body completed before it can fetch the response.
                requestStream.Close();
            }
            catch (Exception exception) {
                Message = exception.Message;
                StackTrace = exception.StackTrace;
                StatusCode = EErrorCode.EndGetRequestStream;
                return;
            }

            BeginGetResponse();
        }

        private void BeginGetResponse() {
            try {
                httpRequest.BeginGetResponse(EndGetResponse, null);
            }
            catch (Exception exception) {
                Message = exception.Message;
                StackTrace = exception.StackTrace;
                StatusCode = EErrorCode.BeginGetResponse;
            }
        }

        private void EndGetResponse(IAsyncResult result) {
            try {
                // With default settings, EndGetResponse throws a WebException for 4xx and 5xx
                // statuses, so those are reported as EndGetResponse rather than HTTPError.
                httpResponse = httpRequest.EndGetResponse(result) as HttpWebResponse;
            }
            catch (Exception exception) {
                Message = exception.Message;
                StackTrace = exception.StackTrace;
                StatusCode = EErrorCode.EndGetResponse;
                return;
            }

            // Statuses that do not throw but are not 200 or 206, such as 204, are reported as
            // HTTPError with the status in Message.
            bool isError = IsError(httpResponse.StatusCode);
            if (isError) {
                StackTrace = string.Empty;
                StatusCode = EErrorCode.HTTPError;
                Message = TextAPI.Format("StatusCode:{0}", httpResponse.StatusCode);
                return;
            }

            RecvData = null;
            // A request closed in flight is marked Success without reading its body, so the
            // manager can collect it on its next pass.
            if (IsClose) {
                StatusCode = EErrorCode.Success;
                return;
            }

            try {
                //  返回数据流
                StreamReader reader = new StreamReader(httpResponse.GetResponseStream(), System.Text.Encoding.UTF8);
                // The whole body is read as UTF-8 text into RecvData.
                RecvData = reader.ReadToEnd();
                reader.Close();
            }
            catch (Exception exception) {
                Message = exception.Message;
                StackTrace = exception.StackTrace;
                StatusCode = EErrorCode.GetResponseStream;
                return;
            }

            StatusCode = EErrorCode.Success;
        }

        /// <summary>
        /// Only 200 OK and 206 PartialContent count as success.
        /// </summary>
        private bool IsError(HttpStatusCode statusCode) {
            switch (statusCode) {
                case HttpStatusCode.OK:
                case HttpStatusCode.PartialContent:
                    return false;
            }

            return true;
        }
    }
}

// Stand-in for the Unity engine: UnityWebRequest (real HTTP fetches and file reads) and AssetBundle (no engine
// bundles exist here, so loading one gives null).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        AssetBundle()
        {
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return LoadFromMemoryAsync(binary, 0);
        }

        /// <summary>
        /// The bytes and crc are ignored in this stub, unlike Unity, which reads the bundle from
        /// the bytes and checks the crc when it is not 0.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            r.Queue();
            return r;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        /// <summary>
        /// The returned request's asset stays null, whatever name and type are given, unlike Unity,
        /// which gives the named asset from the bundle once the request is done.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.Queue();
            return r;
        }

        /// <summary>
        /// The flag is ignored, so only the bundle itself is marked destroyed; in Unity, passing
        /// true also destroys every object already loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle
        {
            get { return null; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset = null;

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public class AssetBundleRequest : ResourceRequest
    {
    }

    public class AssetBundleManifest : Object
    {
        /// <summary>
        /// Always an empty array in this stub, unlike Unity, which lists the bundles the named
        /// bundle depends on.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            return Array.Empty<string>();
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        internal override bool Poll()
        {
            return webRequest.Poll();
        }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data
        {
            get { return m_Data; }
        }

        public string text
        {
            get
            {
                if (m_Data == null)
                {
                    return null;
                }
                int start = m_Data.Length >= 3 && m_Data[0] == 0xEF && m_Data[1] == 0xBB && m_Data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Data, start, m_Data.Length - start);
            }
        }

        public virtual void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        public DownloadHandlerAssetBundle(string url, uint crc)
        {
        }

        // There are no engine bundles in this build.
        public AssetBundle assetBundle
        {
            get { return null; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3
        }

        public const string kHttpVerbGET = "GET";

        static readonly HttpClient s_Client = new HttpClient();

        Task m_Task;
        UnityWebRequestAsyncOperation m_Operation;
        bool m_Disposed;
        // Written by the worker task, read on the main thread once it has finished.
        byte[] m_Result;
        long m_ResponseCode;
        Result m_Outcome = Result.InProgress;

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url) : this()
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method) : this(url)
        {
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
        }

        public string url { get; set; }

        public string method { get; set; }

        public int timeout { get; set; }

        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        public DownloadHandler downloadHandler { get; set; }

        public bool isDone { get; private set; }

        public bool isNetworkError
        {
            get { return m_Outcome == Result.ConnectionError; }
        }

        public bool isHttpError
        {
            get { return m_Outcome == Result.ProtocolError; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer());
        }

        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerAssetBundle(uri, 0));
        }

        // Starts the fetch on a worker task; the loop marks it done in the first frame after it finished.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent");
            }
            m_Operation = new UnityWebRequestAsyncOperation { webRequest = this };
            string target = url ?? string.Empty;
            if (IsLocal(target))
            {
                ReadLocal(target);
                m_Task = Task.CompletedTask;
            }
            else
            {
                m_Task = Task.Run(FetchAsync);
            }
            m_Operation.Queue();
            return m_Operation;
        }

        static bool IsLocal(string target)
        {
            return !target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                   !target.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }

        void ReadLocal(string target)
        {
            string path = target;
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = new Uri(path).LocalPath;
            }
            else if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
            {
                m_Outcome = Result.ConnectionError;
                return;
            }
            // The file is read synchronously inside SendWebRequest, before the operation is
            // queued, while Unity reads it asynchronously like any other request.
            try
            {
                m_Result = File.ReadAllBytes(path);
                m_Outcome = Result.Success;
            }
            catch (Exception)
            {
                m_Outcome = Result.ConnectionError;
            }
        }

        async Task FetchAsync()
        {
            try
            {
                using (var req = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url))
                {
                    using (var cts = new System.Threading.CancellationTokenSource())
                    {
                        if (timeout > 0)
                        {
                            cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                        }
                        using (HttpResponseMessage resp = await s_Client.SendAsync(req, cts.Token).ConfigureAwait(false))
                        {
                            m_ResponseCode = (long)resp.StatusCode;
                            m_Result = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                            if (m_ResponseCode >= 400)
                            {
                                m_Outcome = Result.ProtocolError;
                            }
                            else
                            {
                                m_Outcome = Result.Success;
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                m_Outcome = Result.ConnectionError;
            }
            catch (Exception)
            {
                m_Outcome = Result.ConnectionError;
            }
        }

        internal bool Poll()
        {
            if (!m_Task.IsCompleted)
            {
                return false;
            }
            if (downloadHandler != null && m_Outcome != Result.ConnectionError)
            {
                downloadHandler.m_Data = m_Result;
            }
            isDone = true;
            return true;
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            // Unlike Unity, whose Dispose aborts a request still in progress, this leaves the
            // worker task running; it only disposes the download handler.
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
        }
    }
}

// Stand-in for the Unity engine: UnityWebRequest, a real HTTP request. The request is sent when the
// game asks; the coroutine that yields SendWebRequest goes on once the answer (or a network error)
// has come. Not a Unity API: RedirectPort, which sends every request to this machine on that port
// (with the path and query the game names), whatever host the game names.
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public string contentType { get; set; }
        internal byte[] m_data;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequest
    {
        private static readonly HttpClient s_client = new HttpClient();

        /// <summary>Not a Unity API: the port on this machine that every request goes to.</summary>
        public static int RedirectPort { get; set; } = 80;

        private readonly string m_url;
        private readonly string m_method;

        public UnityWebRequest(string url, string method)
        {
            m_url = url;
            m_method = method;
        }

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }

        public AsyncOperation SendWebRequest()
        {
            AsyncOperation operation = new AsyncOperation();
            System.UriBuilder url = new System.UriBuilder(m_url) { Scheme = "http", Host = "127.0.0.1", Port = RedirectPort };
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(m_method), url.Uri);
            if (uploadHandler != null && uploadHandler.m_data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.m_data);
                if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            s_client.SendAsync(message).ContinueWith(sent =>
            {
                if (sent.IsCompletedSuccessfully)
                {
                    if (downloadHandler != null) downloadHandler.data = sent.Result.Content.ReadAsByteArrayAsync().Result;
                }
                else
                {
                    isNetworkError = true;
                }
                operation.isDone = true;
            });
            return operation;
        }
    }
}

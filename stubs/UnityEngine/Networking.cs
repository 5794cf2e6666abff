// Stand-in for Unity's UnityWebRequest: the request goes over real HTTP; error is set on a failed connection or an
// error status; the coroutine that yields on SendWebRequest() goes on when the reply is in.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : System.IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url, method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public string error { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's Dispose releases the request and its
        /// upload and download handlers.
        /// </summary>
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task task = Send();
            return new UnityWebRequestAsyncOperation { done = () => task.IsCompleted };
        }

        async Task Send()
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
            ByteArrayContent body = new ByteArrayContent(uploadHandler?.data ?? new byte[0]);
            foreach (var h in headers)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) body.Headers.TryAddWithoutValidation(h.Key, h.Value);
            request.Content = body;
            try
            {
                HttpResponseMessage response = await client.SendAsync(request);
                string text = await response.Content.ReadAsStringAsync();
                if (downloadHandler != null) downloadHandler.text = text;
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (System.Exception e) { error = "Cannot connect to destination host (" + e.Message + ")"; }
        }
    }
}

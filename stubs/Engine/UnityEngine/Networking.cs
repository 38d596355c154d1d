// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient. When the setting WEB_HOST
// is set (e.g. http://127.0.0.1:6963), it replaces the scheme, host and port of every request.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] m_Data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task m_Task;

        public override bool isDone
        {
            get { return m_Task.IsCompleted; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private readonly string m_Url;
        private readonly string m_Method;
        private string m_ContentType;
        private Task m_Task;

        public UnityWebRequest(string url, string method)
        {
            m_Url = url;
            m_Method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError
        {
            get { return responseCode >= 400; }
        }

        public bool isDone
        {
            get { return m_Task != null && m_Task.IsCompleted; }
        }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            // Content-Type is the only header the game sets.
            m_ContentType = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Task = Run();
            return new UnityWebRequestAsyncOperation { m_Task = m_Task };
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        static string Target(string url)
        {
            string host = Environment.GetEnvironmentVariable("WEB_HOST");
            if (string.IsNullOrEmpty(host))
            {
                return url;
            }
            // Only the path and query of the request URL are kept after the WEB_HOST prefix, so
            // any fragment is dropped, while Unity sends the URL as given.
            return host.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        async Task Run()
        {
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(m_Method), Target(m_Url));
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.m_Data);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", m_ContentType);
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(message))
                {
                    responseCode = (long)response.StatusCode;
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null)
                    {
                        downloadHandler.data = body;
                    }
                    if (isHttpError)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }
}

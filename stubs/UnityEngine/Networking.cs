// Stand-in for Unity's web requests and scene manager, which can't be had here. Requests are real
// HTTP through HttpClient; the setting WEB_HOST (e.g. http://127.0.0.1:5080), read from the
// environment, replaces the scheme, host and port of every request's URL.
using System.Text;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        string sectionData { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public string sectionName { get; }
        public string sectionData { get; }

        public MultipartFormDataSection(string name, string data)
        {
            sectionName = name;
            sectionData = data;
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        /// <summary>
        /// Set but never read in this stub; in Unity it lets playback start before the download
        /// ends.
        /// </summary>
        public bool streamAudio;
        /// <summary>
        /// This stub ignores url and audioType, and audioClip below always hands the data to
        /// AudioClip.FromOgg; Unity decodes according to the given audioType.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }
        public AudioClip audioClip => data == null ? null : AudioClip.FromOgg(data);
        public static AudioClip GetContent(UnityWebRequest www) => ((DownloadHandlerAudioClip)www.downloadHandler).audioClip;
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
    }

    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url, method;
        readonly AsyncOperation operation = new AsyncOperation();
        HttpContent content;

        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public bool isDone => operation.isDone;
        /// <summary>
        /// Only 0 or 1 here, unlike Unity, where the value rises by fractions during the download.
        /// </summary>
        public float downloadProgress => isDone && !isNetworkError ? 1 : 0;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var form = new MultipartFormDataContent();
            foreach (var section in multipartFormSections) form.Add(new StringContent(section.sectionData), section.sectionName);
            return new UnityWebRequest(uri, "POST") { content = form };
        }

        public AsyncOperation SendWebRequest()
        {
            Task.Run(async () =>
            {
                try
                {
                    var response = await client.SendAsync(new HttpRequestMessage(new HttpMethod(method), Address()) { Content = content });
                    downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                    isHttpError = !response.IsSuccessStatusCode;
                    if (isHttpError) error = "HTTP " + (int)response.StatusCode;
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                operation.done = true;
            });
            return operation;
        }

        Uri Address()
        {
            var webHost = Environment.GetEnvironmentVariable("WEB_HOST");
            if (string.IsNullOrEmpty(webHost)) return new Uri(url);
            var to = new Uri(webHost);
            return new UriBuilder(url) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // The scene asked for, which the host builds at the start of the next frame.
        public static string loading;
        public static void LoadScene(string sceneName, LoadSceneMode mode) => loading = sceneName;
    }
}

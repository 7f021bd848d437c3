// Plain stand-in for the Unity engine (not Unity's code): WWW and WWWForm over real HTTP, scene
// loading, and the Android bridge of a phone that is not here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
    }

    /// <summary>A POST of the form's fields (a GET without a form), done before the next frame.
    /// jar:file://A!/B reads the file A/B.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public bool isDone => true;
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("jar:file://"))
                {
                    string[] parts = url.Substring("jar:file://".Length).Split('!');
                    text = File.ReadAllText(parts[0] + parts[1]);
                    return;
                }
                HttpResponseMessage response = form == null
                    ? client.GetAsync(url).GetAwaiter().GetResult()
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame the scene that host/ registered under that name.</summary>
        public static void LoadScene(string sceneName) => UnityPlayer.RequestScene(sceneName);

        /// <summary>Progress climbs to 0.9 over some frames; the scene loads once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => UnityPlayer.LoadSceneAsync(sceneName);
    }
}

namespace UnityEngine.Networking
{
    // The game imports this namespace and uses nothing from it.
    internal static class NetworkingNamespace { }
}

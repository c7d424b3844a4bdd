// Stand-in for what Unity shows and plays (Animator, AudioSource, Camera, TextMeshProUGUI) and for
// UnityWebRequest: what a player would see or hear prints one line when it happens, and the web
// request is a real HTTP GET.
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, object> values;

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        /// <summary>
        /// Any parameter name is accepted and remembered in this stub, while Unity's Animator only
        /// keeps the parameters its controller declares and logs a warning for others.
        /// </summary>
        public bool GetBool(string name) => values != null && values.TryGetValue(name, out var value) && (bool)value;

        private void Set(string name, object value)
        {
            // Made on first use, so an instantiated copy does not share its prefab's values.
            values ??= new Dictionary<string, object>();
            var old = values.GetValueOrDefault(name) ?? (value is bool ? false : 0);
            if (!old.Equals(value))
            {
                values[name] = value;
                Debug.Log($"{gameObject.name} {name} = {value}");
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) => Debug.Log($"{gameObject.name} plays {clip?.name}");
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        private string shown = "";

        public string text
        {
            get => shown;
            set
            {
                if (shown != value)
                {
                    shown = value;
                    UnityEngine.Debug.Log($"{gameObject.name} text \"{value}\"");
                }
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    // Goes through HttpClient, so the standard proxy setting (http_proxy) applies.
    public class UnityWebRequest : System.IDisposable
    {
        public enum Result
        {
            InProgress, Success, ConnectionError, ProtocolError
        }

        private string url;

        public Result result { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        // Holds nothing native here: each request's HttpClient is released when it ends.
        public void Dispose()
        {
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Send(operation);
            return operation;
        }

        private async void Send(AsyncOperation operation)
        {
            try
            {
                using var client = new HttpClient();
                using var answer = await client.GetAsync(url);
                downloadHandler.text = await answer.Content.ReadAsStringAsync();
                result = answer.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = answer.IsSuccessStatusCode ? null : $"HTTP/1.1 {(int)answer.StatusCode} {answer.ReasonPhrase}";
            }
            catch (HttpRequestException e)
            {
                // The error text here is HttpClient's own exception message, not the wording Unity
                // gives for a failed connection.
                result = Result.ConnectionError;
                error = e.Message;
            }
            operation.isDone = true;
        }
    }
}

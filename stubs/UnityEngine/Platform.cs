// Stand-in for the Unity engine (not the engine): a web request doing a real GET through .NET's
// HttpClient (which honours http_proxy), and a plain stand-in of the app's Android activity, which
// hosts the ad networks and prints each call.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        public override bool isDone => task.IsCompleted;
    }

    public class UnityWebRequest
    {
        private string url;

        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Fetch() };

        /// <summary>Nothing is held once the fetch is done.</summary>
        public void Dispose()
        {
        }

        private async Task Fetch()
        {
            try
            {
                using (var client = new HttpClient())
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    if (responseCode >= 400)
                    {
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>The app's Android activity: each call prints "[android] name args". It reports no
    /// debug build, ads open and no video ready, since no ad loads here.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(("[android] " + methodName + " " + string.Join(" ", args)).TrimEnd());
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)(methodName == "isAdOpen");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }
}

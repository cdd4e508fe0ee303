// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest sends a real HTTP POST through
// System.Net.Http (which honours http_proxy) on the thread pool; its operation is done when the answer is in.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        string _Url;
        string _Body;

        public bool isNetworkError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; private set; } = new DownloadHandler();

        // as Unity does, the string is URL-escaped and sent as a form body
        public static UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest request = new UnityWebRequest();
            request._Url = uri;
            request._Body = Uri.EscapeDataString(postData);
            return request;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return new UnityWebRequestAsyncOperation(Task.Run(Run));
        }

        async Task Run()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                using (HttpResponseMessage response = await client.PostAsync(_Url, new StringContent(_Body, Encoding.UTF8, "application/x-www-form-urlencoded")))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        Task _Task;

        internal UnityWebRequestAsyncOperation(Task task)
        {
            _Task = task;
        }

        // while the answer is awaited a frame takes its real time, as in the player
        public override bool isDone => _Task.Wait(TimeSpan.FromSeconds(PlayerLoop.FrameTime));
    }
}

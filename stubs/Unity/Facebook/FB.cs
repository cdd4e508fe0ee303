// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in service for one local player, answering from its graph.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public enum OGActionType { SEND }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        static FacebookGraph _Graph = FacebookGraph.Load();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        // Signed out, not initialised, and the graph read again from its settings
        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            _Graph = FacebookGraph.Load();
        }

        /// <summary>
        /// onHideUnity is never called here, while the SDK calls it when its dialogs cover or
        /// uncover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        // App events are not reported anywhere here
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// No login dialog appears here: once initialised, the player is always signed in with
        /// every permission asked for, while the SDK lets the user cancel or decline permissions.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Result result;
            if (!IsInitialized)
            {
                result = new Result("FB.Init() has not been called");
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken { UserId = _Graph.Player.Id };
                result = new Result(new Dictionary<string, object>
                {
                    { "user_id", _Graph.Player.Id },
                    { "granted_permissions", new List<object>(permissions ?? new string[0]) }
                });
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result result = IsLoggedIn ? _Graph.Answer(query, method, formData) : new Result("An active access token must be used to query information about the current user.");
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// actionType and objectId are dropped here; the SDK sends them with the request.
        /// </summary>
        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            AppRequest(message, to, data, title, callback);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Result result = IsLoggedIn ? _Graph.SendRequest(to, message, data) : new Result("User is not logged in");
            // The request dialog: what is sent, and to whom, goes to stdout as the share dialog's post does
            if (result.Error == null && !result.Cancelled)
            {
                Console.WriteLine("AppRequest " + title + ": " + message + " to " + string.Join(",", (IEnumerable<object>)result.ResultDictionary["to"]));
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Result result = IsLoggedIn ? _Graph.Share() : new Result("User is not logged in");
            // The share dialog: what is posted goes to stdout, as Application.OpenURL prints its page
            if (result.Error == null)
            {
                Console.WriteLine("ShareLink " + contentURL + " " + contentTitle + ": " + contentDescription);
            }
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}

// Stand-in for the Facebook SDK (Facebook.Unity): the social graph kept in memory (player, friends, scores, app requests).
// Settings: FB_USER_ID and FB_USER_NAME name the local player; FB_GRAPH_FILE names an optional JSON file
// { "friends": [ { "id", "name", "score" } ], "requests": [ { "from", "message", "data" } ] } read at start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    internal class FacebookGraph
    {
        internal class User
        {
            public string Id;
            public string Name;
            public long? Score;
        }

        internal class Request
        {
            public string Id;
            public string From;
            public string To;
            public string Message;
            public string Data;
        }

        class GraphFile
        {
            public List<User> Friends = new List<User>();
            public List<Request> Requests = new List<Request>();
        }

        public User Player;
        List<User> _Friends;
        List<Request> _Requests = new List<Request>();
        int _LastId;

        public static FacebookGraph Load()
        {
            string file = Environment.GetEnvironmentVariable("FB_GRAPH_FILE");
            GraphFile data = string.IsNullOrEmpty(file) ? new GraphFile() : JsonSerializer.Deserialize<GraphFile>(File.ReadAllText(file),
                new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
            FacebookGraph graph = new FacebookGraph();
            graph.Player = new User
            {
                Id = Environment.GetEnvironmentVariable("FB_USER_ID") ?? "100001",
                Name = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Cookie Player"
            };
            graph._Friends = data.Friends;
            foreach (Request r in data.Requests)
            {
                graph._Requests.Add(new Request { Id = graph.NextId() + "_" + graph.Player.Id, From = r.From, To = graph.Player.Id, Message = r.Message, Data = r.Data });
            }
            return graph;
        }

        string NextId()
        {
            return (++_LastId).ToString();
        }

        User FindUser(string id)
        {
            return id == "me" || id == Player.Id ? Player : _Friends.Find(f => f.Id == id);
        }

        static Dictionary<string, object> UserData(User user)
        {
            return new Dictionary<string, object> { { "id", user.Id }, { "name", user.Name } };
        }

        static Result Data(IEnumerable<Dictionary<string, object>> items)
        {
            return new Result(new Dictionary<string, object> { { "data", items.Cast<object>().ToList() } });
        }

        static Result Success()
        {
            return new Result(new Dictionary<string, object> { { "success", true } });
        }

        public Result Answer(string query, HttpMethod method, IDictionary<string, string> form)
        {
            // Anything after '?' is dropped, so a fields parameter is ignored and the player's id
            // and name come back whatever was asked for; the Graph API returns the requested
            // fields.
            string path = query.Split('?')[0].Trim('/');
            string[] parts = path.Split('/');
            User user = FindUser(parts[0]);
            if (method == HttpMethod.GET && parts.Length == 1 && user == Player)
            {
                return new Result(UserData(Player));
            }
            if (method == HttpMethod.GET && parts.Length == 2 && parts[1] == "picture" && user != null)
            {
                // Any known user gets a blank 50 by 50 texture here, whatever size is asked for;
                // the Graph API returns that user's own picture.
                return new Result(new Dictionary<string, object>(), new Texture2D(50, 50));
            }
            if (method == HttpMethod.POST && path == "me/scores" && form != null && form.ContainsKey("score"))
            {
                Player.Score = long.Parse(form["score"]);
                return Success();
            }
            if (method == HttpMethod.GET && path == "app/scores")
            {
                return Data(_Friends.Prepend(Player).Where(u => u.Score != null).OrderByDescending(u => u.Score)
                    .Select(u => new Dictionary<string, object> { { "score", u.Score.Value }, { "user", UserData(u) } }));
            }
            // as the Graph API does, a request without data has no data field
            if (method == HttpMethod.GET && path == "me/apprequests")
            {
                return Data(_Requests.Where(r => r.To == Player.Id).Select(r => new Dictionary<string, object>
                {
                    { "id", r.Id }, { "from", UserData(FindUser(r.From) ?? new User { Id = r.From, Name = r.From }) },
                    { "message", r.Message }, { "data", r.Data }
                }.Where(f => f.Value != null).ToDictionary(f => f.Key, f => f.Value)));
            }
            if (method == HttpMethod.DELETE && parts.Length == 1 && _Requests.RemoveAll(r => r.Id == path && r.To == Player.Id) > 0)
            {
                return Success();
            }
            return new Result("Unsupported " + method + " request: " + path);
        }

        // The request dialog sends to the given friends, or to every friend; with nobody to send to it is cancelled
        public Result SendRequest(IEnumerable<string> to, string message, string data)
        {
            List<string> recipients = to != null ? to.ToList() : _Friends.Select(f => f.Id).ToList();
            if (recipients.Count == 0)
            {
                return new Result(new Dictionary<string, object> { { "cancelled", true } }, null, true);
            }
            string id = NextId();
            foreach (string r in recipients)
            {
                _Requests.Add(new Request { Id = id + "_" + r, From = Player.Id, To = r, Message = message, Data = data });
            }
            return new Result(new Dictionary<string, object> { { "request", id }, { "to", recipients.Cast<object>().ToList() } });
        }

        public Result Share()
        {
            return new Result(new Dictionary<string, object> { { "postId", Player.Id + "_" + NextId() } });
        }
    }
}

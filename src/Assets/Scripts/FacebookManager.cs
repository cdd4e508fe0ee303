using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

#if ENABLE_WINMD_SUPPORT
using Windows.Storage;
#endif
#if UNITY_IOS && !UNITY_EDITOR
#else
using System.Xml.Serialization;
#endif
using Facebook.Unity;
using UI;

[System.Serializable]
public class FacebookData
{
	public bool LoggedInBefore;

	public FacebookData()
	{
		
	}
}

// Facebook sign-in, leaderboard, gifts, invites and sharing
public class FacebookManager
{
	public class LeaderboardEntry
	{
		public string ID;
		public string Name;
		public int Position;
		public int Score;
		public string Url;
	}

	public class AppRequest
	{
		public class Sender
		{
			public string Name;
			public string Url;
		}

		public string ID;
		public Sender From = new Sender();
		public string Message;
		public string Data;
	}

	List<LeaderboardEntry> _Leaderboard = new List<LeaderboardEntry>();
	List<AppRequest> _AppRequests = new List<AppRequest>();
	Sprite _PlayerProfileSprite;

	public List<LeaderboardEntry> Leaderboard
	{
		get { return _Leaderboard; }
	}

	public List<AppRequest> AppRequests
	{
		get { return _AppRequests; }
	}

	public void Initialise(Action<bool> init_callback, Action<bool> hide_callback)
	{
		FB.Init(delegate
		{
			init_callback(FB.IsInitialized);
		}, delegate (bool shown)
		{
			hide_callback(shown);
		});
	}

	public bool IsInitialised()
	{
		return FB.IsInitialized;
	}

	public void ActivateApp()
	{
		FB.ActivateApp();
	}

	public void Login(Action<bool> callback)
	{
		FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, delegate (ILoginResult result)
		{
			callback(result.Error == null && !result.Cancelled && FB.IsLoggedIn);
		});
	}

	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}

	public string GetUseriD()
	{
		return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : "";
	}

	public void LoadPlayerDetails(Action<bool> callback)
	{
		FB.API("/me?fields=id,name", HttpMethod.GET, delegate (IGraphResult result)
		{
			if (result.Error != null)
			{
				callback(false);
				return;
			}
			PrintLog("Player " + result.ResultDictionary["name"]);
			FB.API(PictureUrl("me"), HttpMethod.GET, delegate (IGraphResult picture)
			{
				if (picture.Texture != null)
				{
					_PlayerProfileSprite = CreateSprite(picture.Texture);
				}
				callback(picture.Texture != null);
			});
		});
	}

	public Sprite GetPlayerProfileSprite()
	{
		return _PlayerProfileSprite;
	}

	public void PostScore(int score, Action<bool> callback)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form["score"] = score.ToString();
		FB.API("/me/scores", HttpMethod.POST, delegate (IGraphResult result)
		{
			callback(result.Error == null);
		}, form);
	}

	// Always loads the scores again, forced or not
	public void LoadLeaderboard(Action<bool> callback, bool force)
	{
		FB.API("/app/scores?fields=score,user", HttpMethod.GET, delegate (IGraphResult result)
		{
			if (result.Error != null)
			{
				callback(false);
				return;
			}
			_Leaderboard.Clear();
			foreach (Dictionary<string, object> item in (List<object>)result.ResultDictionary["data"])
			{
				Dictionary<string, object> user = (Dictionary<string, object>)item["user"];
				LeaderboardEntry entry = new LeaderboardEntry();
				entry.ID = (string)user["id"];
				entry.Name = (string)user["name"];
				entry.Position = _Leaderboard.Count;
				entry.Score = Convert.ToInt32(item["score"]);
				entry.Url = PictureUrl(entry.ID);
				_Leaderboard.Add(entry);
			}
			callback(true);
		});
	}

	public void GetAppRequests(Action<bool> callback)
	{
		FB.API("/me/apprequests?fields=id,from,message,data", HttpMethod.GET, delegate (IGraphResult result)
		{
			if (result.Error != null)
			{
				callback(false);
				return;
			}
			_AppRequests.Clear();
			foreach (Dictionary<string, object> item in (List<object>)result.ResultDictionary["data"])
			{
				Dictionary<string, object> from = (Dictionary<string, object>)item["from"];
				AppRequest request = new AppRequest();
				request.ID = (string)item["id"];
				request.From.Name = (string)from["name"];
				request.From.Url = PictureUrl((string)from["id"]);
				request.Message = (string)item["message"];
				request.Data = item.ContainsKey("data") ? (string)item["data"] : null;
				_AppRequests.Add(request);
			}
			callback(true);
		});
	}

	public void SendAppRequest(OGActionType action_type, IEnumerable<string> to, string object_id, string title, string message, string data, Action<bool> callback)
	{
		FB.AppRequest(message, action_type, object_id, to, data, title, delegate (IAppRequestResult result)
		{
			callback(result.Error == null && !result.Cancelled);
		});
	}

	public void DeleteAppRequest(string id, Action<bool> callback)
	{
		FB.API("/" + id, HttpMethod.DELETE, delegate (IGraphResult result)
		{
			if (result.Error == null)
			{
				_AppRequests.RemoveAll(r => r.ID == id);
			}
			callback(result.Error == null);
		});
	}

	public void InviteFriends(Action<bool> callback)
	{
		FB.AppRequest("Come and save the world with cookies!", title: "Invite Friends", callback: delegate (IAppRequestResult result)
		{
			callback(result.Error == null && !result.Cancelled);
		});
	}

	public void ShareProgress(string title, string description, string image, Action<bool> callback)
	{
		FB.ShareLink(new Uri("https://apps.facebook.com/cookieclickerstw"), title, description,
			string.IsNullOrEmpty(image) ? null : new Uri(image), delegate (IShareResult result)
			{
				callback(result.Error == null && !result.Cancelled);
			});
	}

	public void DownloadFriendProfilePic(string id, string url, Action<Sprite> callback)
	{
		FB.API(url, HttpMethod.GET, delegate (IGraphResult result)
		{
			if (result.Texture != null)
			{
				callback(CreateSprite(result.Texture));
			}
		});
	}

	public void GetUserCurrency(Action<bool> callback)
	{
		FB.API("/me?fields=currency", HttpMethod.GET, delegate (IGraphResult result)
		{
			if (callback != null)
			{
				callback(result.Error == null);
			}
		});
	}

	public void PrintLog(string message)
	{
		Debug.Log("Facebook: " + message);
	}

	static string PictureUrl(string user_id)
	{
		return "/" + user_id + "/picture?type=square";
	}

	static Sprite CreateSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}

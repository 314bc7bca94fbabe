// Stand-in for the Facebook SDK for Unity 6.x: FB, its static entry points. Sign-in is a local stand-in user; the
// Graph queries the game makes are answered from FBStore (facebook.json). Replies come a frame or more later, on the
// main thread. Feed posts and app requests are recorded in the store and printed as "FB FEED ..." and
// "FB APPREQUEST ..." lines. Not the real SDK.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Facebook;

public static class FB
{
	private class Failure : Exception
	{
		public Failure(string message) : base(message) {}
	}

	private static bool sInit = false;
	private static bool sLoggedIn = false;
	private static string sUserId = string.Empty;

	public static bool IsLoggedIn { get { return sLoggedIn; } }

	/// <summary>Empty while signed out.</summary>
	public static string UserId { get { return sUserId; } }

	/// <summary>Completes two frames later; onHideUnity is never called (no SDK window covers the game).</summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		FBRunner.Later(2, () =>
		{
			sInit = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		});
	}

	/// <summary>Signs in the store's user (no dialog, never cancelled).</summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Reply(callback, false, () =>
		{
			JsonObject store = FBStore.Load();
			sLoggedIn = true;
			sUserId = FBStore.Get(store, "id", FBStore.DEFAULT_ID);
			JsonObject r = new JsonObject();
			r["is_logged_in"] = true;
			r["user_id"] = sUserId;
			return r;
		});
	}

	public static void Logout()
	{
		sLoggedIn = false;
		sUserId = string.Empty;
	}

	/// <summary>
	/// Answers: GET me (id, name), GET me/friends, GET {id}/picture, GET me/apprequests, DELETE {requestId},
	/// POST {id}/apprequests (recorded). Any other query answers an error.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		bool appToken = formData != null && formData.ContainsKey("access_token");
		Reply(callback, !appToken, () => Answer(query, method, formData));
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		// No request dialog opens here, unlike the SDK, where the player chooses or confirms the
		// recipients and may cancel. Instead the request goes straight into the store's
		// sent_apprequests, and its id is numbered from that list's length.
		Reply(callback, true, () =>
		{
			JsonObject store = FBStore.Load();
			JsonArray sent = FBStore.List(store, "sent_apprequests");
			string id = "req" + (sent.Count + 1);
			JsonArray toList = new JsonArray();
			if (to != null)
			{
				foreach (string t in to)
				{
					toList.Add(t);
				}
			}
			JsonObject rec = new JsonObject();
			rec["request"] = id;
			rec["to"] = toList;
			rec["title"] = title;
			rec["message"] = message;
			rec["data"] = data;
			sent.Add(rec);
			FBStore.Save(store);
			Console.WriteLine("FB APPREQUEST to=" + (to == null ? string.Empty : string.Join(",", to)) + " title=" + title
				+ " message=" + message + " data=" + data);
			JsonObject r = new JsonObject();
			r["request"] = id;
			r["to"] = toList.DeepClone();
			return r;
		});
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		// No feed dialog opens here, unlike the SDK, where the player can edit or cancel the post.
		// Instead the record goes straight into the store's feed list, with its id numbered from
		// that list's length.
		Reply(callback, true, () =>
		{
			JsonObject store = FBStore.Load();
			JsonArray feed = FBStore.List(store, "feed");
			string id = sUserId + "_" + (feed.Count + 1);
			JsonObject rec = new JsonObject();
			rec["id"] = id;
			rec["to"] = toId;
			rec["link"] = link;
			rec["name"] = linkName;
			rec["caption"] = linkCaption;
			rec["description"] = linkDescription;
			rec["picture"] = picture;
			feed.Add(rec);
			FBStore.Save(store);
			Console.WriteLine("FB FEED name=" + linkName + " caption=" + linkCaption + " description=" + linkDescription
				+ " picture=" + picture);
			JsonObject r = new JsonObject();
			r["id"] = id;
			return r;
		});
	}

	/// <summary>Hands the answer (or its failure) to the callback on a later frame.</summary>
	private static void Reply(FacebookDelegate callback, bool needLogin, Func<JsonObject> answer)
	{
		FBRunner.Later(1, () =>
		{
			FBResult result;
			try
			{
				if (!sInit)
				{
					throw new Failure("FB.Init has not completed");
				}
				if (needLogin && !sLoggedIn)
				{
					throw new Failure("not logged in");
				}
				result = new FBResult(FBStore.Text(answer()));
			}
			catch (Failure e)
			{
				result = new FBResult(string.Empty, e.Message);
			}
			if (callback != null)
			{
				callback(result);
			}
		});
	}

	private static JsonObject Answer(string query, HttpMethod method, Dictionary<string, string> formData)
	{
		string path = query.TrimStart('/');
		int q = path.IndexOf('?');
		if (q >= 0)
		{
			path = path.Substring(0, q);
		}
		string[] parts = path.Split('/');
		JsonObject store = FBStore.Load();
		JsonObject r = new JsonObject();

		if (method == HttpMethod.GET && path == "me")
		{
			r["id"] = FBStore.Get(store, "id", FBStore.DEFAULT_ID);
			r["name"] = FBStore.Get(store, "name", FBStore.DEFAULT_NAME);
			return r;
		}
		if (method == HttpMethod.GET && path == "me/friends")
		{
			r["data"] = FBStore.List(store, "friends").DeepClone();
			return r;
		}
		if (method == HttpMethod.GET && path == "me/apprequests")
		{
			r["data"] = FBStore.List(store, "apprequests").DeepClone();
			return r;
		}
		if (method == HttpMethod.GET && parts.Length == 2 && parts[1] == "picture")
		{
			string url = "http://graph.facebook.example/" + parts[0] + "/picture.png";
			foreach (JsonNode f in FBStore.List(store, "friends"))
			{
				if (f != null && FBStore.Get((JsonObject)f, "id", null) == parts[0] && f["picture"] != null)
				{
					url = f["picture"].ToString();
				}
			}
			JsonObject d = new JsonObject();
			d["url"] = url;
			r["data"] = d;
			return r;
		}
		if (method == HttpMethod.DELETE && parts.Length == 1)
		{
			JsonArray requests = FBStore.List(store, "apprequests");
			for (int i = 0; i < requests.Count; i++)
			{
				if (requests[i] != null && FBStore.Get((JsonObject)requests[i], "id", null) == parts[0])
				{
					requests.RemoveAt(i);
					FBStore.Save(store);
					r["success"] = true;
					return r;
				}
			}
			throw new Failure("(#100) no such request: " + parts[0]);
		}
		if (method == HttpMethod.POST && parts.Length == 2 && parts[1] == "apprequests")
		{
			JsonArray sent = FBStore.List(store, "sent_apprequests");
			string id = "req" + (sent.Count + 1);
			JsonObject rec = new JsonObject();
			rec["request"] = id;
			rec["to"] = new JsonArray(parts[0]);
			if (formData != null)
			{
				foreach (KeyValuePair<string, string> kv in formData)
				{
					if (kv.Key != "access_token")
					{
						rec[kv.Key] = kv.Value;
					}
				}
			}
			sent.Add(rec);
			FBStore.Save(store);
			r["id"] = id;
			return r;
		}
		// The real Graph API serves many more paths. Here, any query not matched above ends in an
		// error result passed to the callback.
		throw new Failure("unsupported query: " + method + " " + query);
	}
}

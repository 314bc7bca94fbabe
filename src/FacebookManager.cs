/*
 * Wraps the Facebook Unity SDK in one scene-wide component that callers reach through Instance and
 * then poll. Each public request sets a wait flag or bumps a static counter, starts an
 * asynchronous SDK call, and lets its callback parse the JSON reply with MiniJSON, store the
 * result and clear the flag. Callers poll the Is...Wait properties and then read UserName,
 * GetFriendList or AppRequestList. Init must finish first. The friend list must be loaded before
 * friend pictures are asked for. App requests must be fetched before one can be deleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using Facebook.MiniJSON;

public class FacebookManager : MonoBehaviour
{
    private const string API_GET_NAME = "me?fields=name";
    private const string API_GET_FRIENDS = "/me/friends";
    /// <summary>
    /// The format arguments are the user id, width and height. redirect=0 makes the Graph API
    /// return JSON holding the picture URL rather than the image, which is what
    /// requestFriendPictureCB reads.
    /// </summary>
    private const string API_GET_FRIEND_PRICTURE = "/{0}/picture?redirect=0&width={1}&height={2}";
    private const string APP_GET_APPREQUEST = "/me/apprequests";
    private const string APP_DEL_APPREQUEST = "/{0}";
    private const string APP_SEND_REQUEST_FROM_APP = "/{0}/apprequests";

    /// <summary>
    /// Sender id given to fetched app requests that carry no "from" object.
    /// </summary>
    public const string DEVELOPER_ID = "FFFFFFFFFF";
    /// <summary>
    /// Sent as the access_token form field by sendRequestFromApp, so those posts are made with this
    /// token rather than the player's session.
    /// </summary>
    private const string APP_ACCESS_TOKEN = "YOUR_APP_ID|YOUR_APP_SECRET";

    /// <summary>
    /// requestFriendListCB fills _id and _name. requestFriendPicture later fills _pictureUrl and
    /// starts the download in _picture, which DisposeAllFriendInfo releases.
    /// </summary>
    public class FriendInfo
    {
        public string _id;
        public string _name;
        public string _pictureUrl;
        public WWW _picture;

        public FriendInfo()
        {
            this._id = null;
            this._name = null;
            this._pictureUrl = null;
        }
    }

    /// <summary>
    /// Built by getAppRequestCB. _data holds only the "type" value from the request's data JSON,
    /// not the whole payload.
    /// </summary>
    public class AppRequest
    {
        public string _id;
        public string _fromUserId;
        public string _fromName;
        public string _message;
        public string _data;
        public DateTime _createTime;
    }

    private static FacebookManager _instance = null;

    private bool _isInit = false;
    private bool _isLoginWait = false;

    private WWW _userPicture = null;
    private bool _isGetNameWait = false;

    private bool _isFrinedListWait = false;
    /// <summary>
    /// One instance per friend-picture request, so the callback knows which FriendInfo to fill. The
    /// static counter counts downloads in flight across all instances and backs
    /// IsFriendPictureWait.
    /// </summary>
    private class GetUserPictureCls
    {
        public static int _countFriendPicture = 0;
        private GetUserPictureClsResponseCB _responseCB;
        private FriendInfo _pictureTarget;

        public GetUserPictureCls(){}

        public void startGetPicture(FriendInfo targetInfo, int width, int height, GetUserPictureClsResponseCB callback)
        {
            string query = String.Format(API_GET_FRIEND_PRICTURE, targetInfo._id, width, height);
            _pictureTarget = targetInfo;
            this._responseCB += callback;
            // Incremented before the call so that the decrement in the callback always balances
            // it.
            _countFriendPicture++;
            FB.API(query, Facebook.HttpMethod.GET, this.requestFriendPictureCB); 
        }
        /// <summary>
        /// Looks for a top-level "data" object and reads its "url", then starts a WWW download into
        /// the target. The counter is decremented before the caller's callback runs, so
        /// IsFriendPictureWait already reflects this request as finished. The callback also runs on
        /// an error, with false.
        /// </summary>
        public void requestFriendPictureCB(FBResult result)
        {
            bool isSuccess = false;
            if (result.Error != null)
            {}
            else
            {
                Dictionary<string, object> dic = Json.Deserialize(result.Text) as Dictionary<string, object>;
                if(dic != null)
                {
                    foreach (KeyValuePair<string, object> pair in dic )
                    {
                        if (pair.Key == "data")
                        {
                            Dictionary<string, object> dat = (Dictionary<string, object>)pair.Value;
                            _pictureTarget._pictureUrl = (string)dat["url"];
                            _pictureTarget._picture = new WWW(_pictureTarget._pictureUrl);
                            Debug.Log("*********FriendPic GetUrl******* :" + _pictureTarget._id);
                            isSuccess = true;
                            break;
                        }
                    }
                }
                else
                    Debug.Log("dic == null");
            }
            _countFriendPicture--;
            _responseCB(isSuccess, _pictureTarget);
        }
    }

    public delegate void GetUserPictureClsResponseCB(bool isSuccess, FriendInfo friendInfo);

    private bool _isFeedWait = false;
    private bool _isAppRequestWait = false;
    
    private bool _isSendRequestWait = false;
    private bool _isSendRequestCencel = false;
    private bool _isSendRequestError = false;
    /// <summary>
    /// Posts one app-to-user request. The static counter rises on start and falls in the callback,
    /// whether or not the post failed.
    /// </summary>
    private class SendRequestFromAppCls
    {
        public static int sendRequstCount = 0;
        public SendRequestFromAppCls(){}
        public void startSend(string query, Dictionary<string, string> wwwForm)
        {
            sendRequstCount++;
            FB.API(query, Facebook.HttpMethod.POST, sendCallback, wwwForm);
        }
        public void sendCallback(FBResult result)
        {
            if (result.Error != null)
            {
                Debug.Log("sendCallback error:" + result.Error);
            }
            else
            {
                Debug.Log("sendCallback success:" + result.Text.ToString());
            }
            sendRequstCount--;
        }
    }

    public delegate void AppDeleteRequestCallback(bool isDeleteSuccess, AppRequest request, object obj);
    /// <summary>
    /// Carries the request and the caller's opaque object through the asynchronous delete, so both
    /// come back unchanged in the callback.
    /// </summary>
    private class DelAppRequestCls
    {
        public static int _delCounter = 0;
        private AppRequest _appRequest;
        private AppDeleteRequestCallback _callback;
        private object _object;
        public DelAppRequestCls(AppRequest appRequest, AppDeleteRequestCallback callback, object obj)
        {
            _appRequest = appRequest;
            if (callback != null)
                _callback += callback;
            _object = obj;
        }
        public void startDelAppRequest()
        {
            _delCounter++;
            string query = String.Format(APP_DEL_APPREQUEST, _appRequest._id);
            FB.API(query, HttpMethod.DELETE, this.delAppRequestCB);
        }
        public void delAppRequestCB(FBResult result)
        {
            // A delete counts as successful unless the SDK reports an error; the response body is
            // not inspected.
            bool isSuccess = true;
            if (result.Error != null)
            {
                isSuccess = false;
            }
            if (_callback != null)
            {
                _callback(isSuccess, _appRequest, _object);
            }
            // Decremented only after the caller's callback, so IsAppDeleteWait is still true while
            // that callback runs.
            _delCounter--;
        }
    }

    /// <summary>
    /// Set to null by DisposeAllFriendInfo until a successful friend-list reply replaces it, so
    /// every reader checks for null.
    /// </summary>
    private List<FriendInfo> _friendList = new List<FriendInfo>();
    private List<AppRequest> _requestList = new List<AppRequest>();

    private bool _isGameShown = true;
    private string loginPermission = "user_friends";
    public string getUserId
    {
        get{return FB.UserId;}
    }

    private string _userName = string.Empty;
    private string _userPcitureUrl = string.Empty;

	public bool IsLoggedIn { get { return FB.IsLoggedIn; } }
    public bool IsFriendListWait { get { return _isFrinedListWait; } }
    /// <summary>
    /// True while any friend-picture request has not yet had its callback.
    /// </summary>
    public bool IsFriendPictureWait { get { return GetUserPictureCls._countFriendPicture != 0; } }
    public List<AppRequest> AppRequestList {get { return _requestList; } }
    public bool IsAppRequestWait { get { return _isAppRequestWait; } }
    /// <summary>
    /// True while any delete has not finished its callback.
    /// </summary>
    public bool IsAppDeleteWait {get { return DelAppRequestCls._delCounter != 0; } }
    public bool IsFeedWait { get { return _isFeedWait; } }
    public bool IsSDKInit { get { return _isInit; } }
    public bool IsGameShown { get { return _isGameShown; } }
    public bool IsLoginWait { get { return _isLoginWait; } }
    public bool IsSendRequestWait { get { return _isSendRequestWait; } }
    public bool IsSendRequestCanceled { get { return _isSendRequestCencel; } }
    public bool IsSendRequestError { get { return _isSendRequestError; } }
    public bool IsSendRequestFromAppWait { get { return SendRequestFromAppCls.sendRequstCount == 0; } }
    public bool IsGetNameWait { get { return _isGetNameWait; } }
    public string UserName { get { return _userName; } }
    public WWW UserPicture { get { return _userPicture; } }

    /// <summary>
    /// Any exception here is swallowed. The instance is then found or created on the first read of
    /// Instance instead.
    /// </summary>
    static FacebookManager()
    {
        try
        {
            UpdateInstance();
        }
        catch (System.Exception) { }
    }
	public static FacebookManager Instance
	{
		get
		{
			UpdateInstance();
			return _instance;
		}
	}

	/// <summary>
	/// Reuses a FacebookManager already in the scene. Otherwise it creates a new GameObject named
	/// after the type and adds the component.
	/// </summary>
	private static void UpdateInstance()
	{
		if (_instance == null)
		{
			_instance = (FacebookManager)FindObjectOfType(typeof(FacebookManager));
			
			if (_instance == null)
			{
				GameObject manager = new GameObject(typeof(FacebookManager).ToString());
				_instance = manager.AddComponent<FacebookManager>();
			}
		}
	}

    /// <summary>
    /// IsSDKInit turns true only when OnInitComplete runs. Login and the API calls should wait for
    /// it.
    /// </summary>
    public void Init()
    {
        FB.Init(this.OnInitComplete, this.OnHideUnity);
    }

    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        _isInit = true;
    }

    /// <summary>
    /// The SDK reports here whether the game is visible, for instance while its own dialogs are
    /// over it.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("********Is game showing? ***********" + isGameShown);
        _isGameShown = isGameShown;
    }
    public void Login()
    {
        _isLoginWait = true;
        FB.Login(this.loginPermission, this.LoginCallback);
    }
    /// <summary>
    /// Error, cancel and success are only logged; callers read IsLoggedIn. The wait flag clears in
    /// all three cases.
    /// </summary>
    private void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login success:" + getUserId);
        }
        _isLoginWait = false;
    }

    public void Logout()
    {
        FB.Logout();
    }

    public void sendGetNameRequest()
    {
        _isGetNameWait = true;
        FB.API(API_GET_NAME, HttpMethod.GET, this.getNameCallback);
    }

    /// <summary>
    /// Stores the "name" value. If the reply also has "picture.data.url", it starts that download
    /// into UserPicture. The wait flag clears even when the reply is an error or unparsable.
    /// </summary>
    private void getNameCallback(FBResult result)
    {
        if (result.Error != null)
        {
        }
        else
        {
            Dictionary<string, object> dic = Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (dic != null)
            {
                foreach (KeyValuePair<string, object> pair in dic)
                {
                    Debug.Log("***********" + pair.Key);
                    if (pair.Key == "name")
                    {
                        _userName = pair.Value.ToString();
                        Debug.Log("*********getName(name)Callback******* :" + _userName);
                        Debug.Log("length->" + _userName.Length);

                    }
                    if (pair.Key == "picture")
                    {
                        Dictionary<string, object> pik = pair.Value as Dictionary<string, object>;
                        foreach (KeyValuePair<string, object> pic in pik)
                        {
                            if (pic.Key == "data")
                            {
                                Dictionary<string, object> dat = (Dictionary<string, object>)pic.Value;
                                _userPcitureUrl = (string)dat["url"];
                                _userPicture = new WWW(_userPcitureUrl);
                            }
                        }
                    }

                }
            }
            else
            {
                Debug.Log("dic == null");
            }
        }
        _isGetNameWait = false;
    }

    /// <summary>
    /// A second call while a request is pending is ignored. Otherwise the current pictures are
    /// disposed and the list becomes null until the reply arrives.
    /// </summary>
    public void RequestFriendList()
    {
        if (_isFrinedListWait)
        {
            return;
        }
        DisposeAllFriendInfo();
        _isFrinedListWait = true;
        FB.API(API_GET_FRIENDS, HttpMethod.GET, this.requestFriendListCB);
    }
    private void requestFriendListCB(FBResult result)
    {
        if (result.Error != null)
        {
        }
        else
        {
            // The stored list is replaced only when the reply parses. After an error it stays null
            // from DisposeAllFriendInfo.
            List<FriendInfo> friends = new List<FriendInfo>();
            Dictionary<string, object> dic = Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (dic != null)
            {

                foreach (KeyValuePair<string, object> pair in dic)
                {
                    if (pair.Key == "data")
                    {
                        List<object> dat = (List<object>)pair.Value;

                        // Each entry must be an object with "id" and "name". Only the first "data"
                        // key is used.
                        foreach (Dictionary<string, object> d in dat)
                        {
                            FriendInfo friendInfo = new FriendInfo();
                            friendInfo._id = (string)d["id"];
                            friendInfo._name = (string)d["name"];
                            friends.Add(friendInfo);
                        }
                        break;
                    }
                }
                _friendList = friends;
            }
            else
            {
                Debug.Log("dic == null");
            }
        }
        _isFrinedListWait = false;
    }

    public List<FriendInfo> GetFriendList()
    {
        return _friendList;
    }
    /// <summary>
    /// Disposes every started picture download and drops the whole list. Callers must request it
    /// again before looking friends up.
    /// </summary>
    public void DisposeAllFriendInfo()
    {
        if (_friendList != null)
        {
            foreach (FriendInfo friend in _friendList)
            {
                if (friend._picture != null)
                {
                    Debug.Log("*********FriendPic Dispose******* " + friend._id);
                    friend._picture.Dispose();
                    friend._picture = null;
                }
            }
            _friendList = null;
        }
    }

    /// <summary>
    /// Linear search by id. Returns null when the list is absent or the id is not in it.
    /// </summary>
    public FriendInfo getFriendInfo(string facebookId)
    {
        if (_friendList != null)
        {
            foreach (FriendInfo friendInfo in _friendList)
            {
                if (friendInfo._id.Equals(facebookId))
                {
                    return friendInfo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The result keeps the input order and length, with null in the place of each unknown id.
    /// </summary>
    public List<FriendInfo> getFriendInfoWithList(List<string> facebookIdList)
    {
        List<FriendInfo> list = new List<FriendInfo>();
        foreach (string id in facebookIdList)
        {
            FriendInfo info = getFriendInfo(id);
            list.Add(info);
        }
        return list;
    }

    /// <summary>
    /// The friend must be in the loaded list. If not, it returns without starting anything or
    /// calling the callback.
    /// </summary>
    public void requestFriendPicture(string friendId, int width, int height, GetUserPictureClsResponseCB callback)
    {
        FriendInfo friendInfo = null;
        if (GetFriendList() != null)
        {
            foreach (FriendInfo info in GetFriendList())
            {
                if (info._id.Equals(friendId))
                {
                    friendInfo = info;
                    break;
                }
            }
        }

        if (friendInfo == null)
        {
            Debug.Log("damedesita");
            return;
        }

        GetUserPictureCls instance = new GetUserPictureCls();
        instance.startGetPicture(friendInfo, width, height, callback);
    }

    /// <summary>
    /// Only the title (as the post name), caption, description and picture URL reach the feed
    /// dialog; the other fields are left empty.
    /// </summary>
    public void Feed(string title, string caption, string description, string pictureURL)
    {
        _isFeedWait = true;

        string name = title;
        
        string actionLinkName = string.Empty;
        string actionLinkURL = string.Empty;
        string source = string.Empty;
        
        FB.Feed(string.Empty, string.Empty, name, caption, description, pictureURL, string.Empty, actionLinkName, actionLinkURL, source, null, this.FeedCallback);
    }

    /// <summary>
    /// The result is not examined; the call only marks the dialog as closed.
    /// </summary>
    private void FeedCallback(FBResult result)
    {
        _isFeedWait = false;
    }

    public void getAppRequest()
    {
        _isAppRequestWait = true;
        FB.API(APP_GET_APPREQUEST, HttpMethod.GET, this.getAppRequestCB);
    }

    /// <summary>
    /// For each entry it reads id and message. The optional "data" string is parsed again as JSON
    /// and only its "type" kept. A missing "from" gives DEVELOPER_ID and an empty name.
    /// </summary>
    private void getAppRequestCB(FBResult result)
    {
        Debug.Log("****:getAppRequestCB***");
        if (result.Error != null)
        {
        }
        else
        {
            List<AppRequest> list = new List<AppRequest>();
            Dictionary<string, object> dic = Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (dic != null)
            {
                foreach (KeyValuePair<string, object> pair in dic)
                {
                    if (pair.Key == "data")
                    {
                        List<object> dat = (List<object>)pair.Value;
                        foreach (Dictionary<string, object> d in dat)
                        {
                            AppRequest appRequest = new AppRequest();
                            appRequest._id = (string)d["id"];
                            appRequest._message = (string)d["message"];
                            if (d.ContainsKey("data"))
                            {
                                string str = (string)d["data"];
                                Dictionary<string, object> dataDic = Json.Deserialize(str) as Dictionary<string, object>;                    
                                
                                if (dataDic != null && dataDic.ContainsKey("type") && dataDic["type"] != null)
                                {
                                    string dataType = dataDic["type"].ToString();
                                    appRequest._data = dataType;
                                }
                            }
                            if (d.ContainsKey("from"))
                            {
                                Dictionary<string, object> fromDic = (Dictionary<string, object>)d["from"];
                                appRequest._fromUserId = (string)fromDic["id"];
                                appRequest._fromName = (string)fromDic["name"];
                            }
                            else
                            {
                                appRequest._fromUserId = DEVELOPER_ID;
                                appRequest._fromName = string.Empty;
                            }
                            // created_time must match this pattern exactly, or ParseExact throws.
                            // The "+0000" is matched as text and not applied as an offset.
                            string format = "yyyy-MM-ddTHH:mm:ss+0000";
                            appRequest._createTime = DateTime.ParseExact(d["created_time"].ToString(), format, null);
                            list.Add(appRequest);
                            Debug.Log("appRequest ****" + appRequest._id);
                        }
                        break;
                    }
                }
                // The stored list changes only when the reply parses; an error keeps the previous
                // list.
                _requestList = list;
            }
        }
        _isAppRequestWait = false;
    }

    /// <summary>
    /// The integer is wrapped as JSON: data 3 becomes {"type":3}, which getAppRequestCB later reads
    /// back into _data as "3". The cancel and error flags are reset before the dialog opens, so
    /// they describe only this send.
    /// </summary>
    public void sendAppRequest(string message, string title, string[] toId, int data)
    {
        string jsonData = "{\"type\":" + data.ToString() + "}";
        _isSendRequestWait = true;
        _isSendRequestCencel = false;
        _isSendRequestError = false;
        string titleMessage = title;
        FB.AppRequest(message, toId, null, null, null, jsonData, titleMessage, sendAppRequestCallback);
    }

    /// <summary>
    /// An SDK error sets the error flag. A reply whose "cancelled" is true sets the cancel flag.
    /// The wait flag clears last, so both flags are final once IsSendRequestWait turns false.
    /// </summary>
    public void sendAppRequestCallback(FBResult result)
    {
        if (result.Error != null)
        {
            _isSendRequestError = true;
            Debug.Log("sendAppRequestCallback error:" + result.Error);
        }
        else
        {
            Debug.Log("sendAppRequestCallback success:" + result.Text.ToString());
            Dictionary<string, object> dic = Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (dic != null)
            {
                Debug.Log("sendAppRequestCallback dic:" + dic.Values.ToString());
                foreach (KeyValuePair<string, object> pair in dic)
                {
                    if (pair.Key == "cancelled")
                    {
                        bool cancel = (bool)pair.Value;
                        if (cancel)
                        {
                            _isSendRequestCencel = true;
                        }
                    }
                }
            }
        }
        _isSendRequestWait = false;
    }

    /// <summary>
    /// Posts directly to /{toId}/apprequests with the app token. Unlike sendAppRequest, data is
    /// sent as given, without the {"type":...} wrapper.
    /// </summary>
    public void sendRequestFromApp(string message, string toId, string data)
    {
        string query = String.Format(APP_SEND_REQUEST_FROM_APP, toId);
        Dictionary<string, string> wwwForm = new Dictionary<string,string>();
        wwwForm["access_token"] = APP_ACCESS_TOKEN;
        wwwForm["message"] = message;
        wwwForm["data"] = data;
        
        SendRequestFromAppCls send = new SendRequestFromAppCls();
        send.startSend(query, wwwForm);
    }

    /// <summary>
    /// The request leaves the local list before the server delete starts, so it stays gone even if
    /// the delete fails. An unknown id returns without calling the callback. The removal is
    /// followed by break, so the loop ends right away.
    /// </summary>
    public void delAppRequest(string requestId, AppDeleteRequestCallback callback, object obj)
    {
        AppRequest delTarget = null;
        foreach (AppRequest request in _requestList)
        {
            if (request._id == requestId)
            {
                delTarget = request;
                _requestList.Remove(request);
                break;
            }
        }
        if (delTarget == null)
        {
            return;
        }
        DelAppRequestCls send = new DelAppRequestCls(delTarget, callback, obj);
        send.startDelAppRequest();
    }
}

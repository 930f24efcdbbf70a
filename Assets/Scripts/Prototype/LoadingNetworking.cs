/*
 * Runs the network startup for the loading screen. Start creates a LoadingScene, connects its
 * login-success, login-failure, timeout and profile-replace callbacks, and starts a coroutine that
 * fetches the agent server IP list over HTTP. If that list has at least one entry, the first IP is
 * stored and ServerReadyHandler is raised. DoLogin connects to that stored IP, so it depends on
 * the list having arrived first. Login results are passed on through _afterSucceedLoginHook or
 * LoginFailedHandler, and a successful login writes uid and uuid into Settings.
 */
using UnityEngine;
using System.Collections;
using System;
using Solvirex.Dalrarix.Networking;
using NetProto.Proto;
using SimpleJSON;

public class LoadingNetworking : MonoBehaviour
{
    /// <summary>
    /// Signature of _afterSucceedLoginHook. It receives the uid and uuid after both have been saved
    /// to Settings.
    /// </summary>
    public delegate void AfterSucceedLoginHook(uint uid, string uuid);


    public event System.Action<int, string> LoginFailedHandler;

    LoadingScene loadingScene;

    /// <summary>
    /// First server IP from the agent list. Only _coLoadAgentIPs sets it and DoLogin reads it.
    /// </summary>
    private string ip;
    private user_login_info uli;

    public event System.Action _connectionTimeoutHook; //called while connectionTimeoutHook has been called
    public AfterSucceedLoginHook _afterSucceedLoginHook { get; set; }

    public event System.Action ServerReadyHandler;
	// Use this for initialization
	void Start () {
        this.loadingScene = new LoadingScene();
        this.registerHandlers();
        this.loadAgentIPs();

        // When the scene reports a replaced profile, the new uuid is stored in Settings. A later
        // login with method 0 then sends it as the username.
        this.loadingScene._mgrReplaceProfileHook = new LoadingScene.MgrReplaceProfileHook(this.mgrProfileUpdate);
	}

    void registerHandlers()
    {
        this.loadingScene._afterLoginSucceedHook = new LoadingScene.AfterLoginSucceedHook(this.loginSucceed);
        this.loadingScene._afterLoginFailedHook = new LoadingScene.AfterLoginFailedHook(this.loginFailed);
        this.loadingScene._connectionTimeoutHook += this.onConnectionTimeout;

    }

    
	// Update is called once per frame
	void Update () {
	
	}

    void onConnectionTimeout()
    {
        if (this._connectionTimeoutHook != null)
        {
            this._connectionTimeoutHook();
        }
        else
        {
            Debug.LogWarning("loadingNetworking.onConnectionTimeout");
        }
    }


    void loadAgentIPs()
    {
        this.StartCoroutine(this._coLoadAgentIPs());
    }

	/// <summary>
	/// Polls the request once per frame until it finishes. A transport error is only logged.
	/// Otherwise the code reads result: 0 carries the server list, 1 logs an error, and any other
	/// value is ignored.
	/// </summary>
	IEnumerator _coLoadAgentIPs()
    {
        string url = Settings.API_URL + "/agent/ips";
        WWW w = new WWW(url);
        while(!w.isDone)
        {
                yield return new WaitForEndOfFrame();
        }

        if (w.error != null)
        {
            Debug.LogErrorFormat("TODO: 弹出服务器错误，让用户检查网络的对话框:{0:s}", w.error);
        }
        else
        {
            JSONNode jsonNode = JSON.Parse(w.text);
            Debug.Log(w.text);
            int result = jsonNode["result"].AsInt;
            string result_text = (string)jsonNode["result_text"];

            Debug.LogFormat("result={0:d}, result_text={1:s}", result, result_text);

            switch (result)
            {
                case 0:
                    JSONArray serverIPs = jsonNode["server"].AsArray;
                    for (int i = 0; i < serverIPs.Count; i++)
                    {
                        string ip = (string)serverIPs[i];
                        Debug.LogWarningFormat("TODO: 添加IP {0:s} 到服务器列表", ip);
                    }

                    // An empty list leaves ip unchanged and does not raise ServerReadyHandler.
                    if (serverIPs.Count > 0)
                    {
                        this.ip = (string)serverIPs[0];
                        if (this.ServerReadyHandler != null)
                        {
                            ServerReadyHandler();
                        }
                    }


                    break;
                case 1:
                    Debug.LogError("TODO: 弹出客户端需要更新的对话框");
                    break;

                default:
                    break;
            }
        }
        // Both branches rejoin here, so the request is disposed on the error path and the success
        // path alike.
        w.Dispose();
    }


    /// <summary>
    /// The ids are saved before the hook runs, so the hook already sees Settings updated.
    /// </summary>
    void loginSucceed(NetProto.Proto.user_snapshot user)
    {
        Settings.Uuid = user.uuid;
        Settings.Uid = user.uid;

        if (this._afterSucceedLoginHook != null)
        {
            this._afterSucceedLoginHook(user.uid, user.uuid);    
        }
    }


    void loginFailed(int err_no, string err_msg)
    {
        if (this.LoginFailedHandler != null)
        {
            this.LoginFailedHandler(err_no, err_msg);    
        }
    }

    public void DoLogin()
    {
        // Drops any earlier connection before a new login is built and sent.
        this.loadingScene.Disconnect();

        this.uli = new NetProto.Proto.user_login_info();
        switch (Settings.LoginMethod)
        {
            // Method 0 uses the stored Uuid as username (empty if there is none), sends no
            // password and clears the saved email credentials. Method 1 sends the saved email and
            // password. Any other method returns before connecting.
            case 0:

                this.uli.username = Settings.Uuid == null ? string.Empty : Settings.Uuid;
                this.uli.password = string.Empty;

                Settings.Email = null;
                Settings.Password = null;
                break;
            case 1:
                this.uli.username = Settings.Email;
                this.uli.password = Settings.Password;
                break;
            default:
                return;
        }


        this.uli.login_method = Settings.LoginMethod;
        this.uli.user_lang = "en_US";
        this.uli.app_package_name = Application.bundleIdentifier;
        this.uli.app_version = Application.version;
        this.uli.os_version = "Android 6.0 Marshmallow";
        this.uli.device_name = "iPhone 6sp Limited Edition";
        this.uli.device_id = SystemInfo.deviceUniqueIdentifier;
        this.uli.device_id_type = (int)IdTypeEnum.ID_TYPE_VENDOR;
        this.uli.local_ip = "1.2.3.4";


        // Connects to the IP stored by _coLoadAgentIPs on the fixed port 50040 and sends the login
        // info built above.
        this.loadingScene.Connect(this.ip, 50040, this.uli);

    }

    void mgrProfileUpdate(string uuid)
    {
        Settings.Uuid = uuid;
    }
    
}

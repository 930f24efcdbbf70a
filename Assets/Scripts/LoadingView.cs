/*
 * Startup screen that animates a fill bar, then connects and logs in before loading the MainMenu
 * scene. Awake finds the child dialogs and the networking component, OnEnable subscribes to their
 * events and starts the bar, and OnDisable removes the same handlers. When the server is ready,
 * login method 0 logs in at once and method 1 opens the email dialog. A successful login switches
 * scenes, a timeout offers a retry, and a failed login reopens the dialog. In offline mode
 * networking is disabled, and the bar's completion loads the menu instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using NetProto;

public class LoadingView : MonoBehaviour
{
	private LoadingDebuggerController debugger;

	public Image loading;
	private Button btnTest;
	private LoadingNetworking networking;
	private QueryDialogView dlgQuery;
	private QueryDialogView dlgError;
	private LoginDialogView dlgLogin;

	void Awake ()
	{
		dlgQuery = transform.Find ("Quit Dialog").GetComponent<QueryDialogView> ();
		dlgError = transform.Find ("Error Dialog").GetComponent<QueryDialogView> ();
		dlgLogin = transform.Find ("Login Dialog").GetComponent<LoginDialogView> ();

		networking = GetComponent<LoadingNetworking> ();
		networking.enabled = !Settings.OFFLINE_MODE;

		// This is assigned once in Awake, not with the OnEnable subscriptions, so it stays set
		// across disable and enable cycles.
		networking._afterSucceedLoginHook = succeedLogin;
	}

	// Use this for initialization
	void Start ()
	{
		btnTest = transform.FindChild ("Test Button").GetComponent<Button> ();
		btnTest.gameObject.SetActive (Settings.OFFLINE_MODE);

		debugger = GetComponent<LoadingDebuggerController> ();
		debugger.enabled = Settings.OFFLINE_MODE;
		btnTest.onClick.AddListener (debugger.doTest);

		if (Settings.RELEASE) {
			releaseCheck ();
		}
	}

	void OnEnable ()
	{
		networking._connectionTimeoutHook += connectionTimeout;
		networking.LoginFailedHandler += onLoginFailed;
		networking.ServerReadyHandler += onServerReady;

		dlgQuery.onYes += onConnect;
		dlgQuery.onNo += onQuit;
		dlgError.onYes += onQuit;

		dlgLogin.OnLogin += onLoginLogin;
		dlgLogin.OnForgot += onLoginForgot;
		dlgLogin.OnSupport += onLoginSupport;
		dlgLogin.OnGuest += onLoginGuest;

		// Each enable restarts the fill animation.
		LoadingStart ();
	}

	void OnDisable ()
	{
		networking._connectionTimeoutHook -= connectionTimeout;
		networking.LoginFailedHandler -= onLoginFailed;
		networking.ServerReadyHandler -= onServerReady;

		dlgQuery.onYes -= onConnect;
		dlgQuery.onNo -= onQuit;
		dlgError.onYes -= onQuit;

		dlgLogin.OnLogin -= onLoginLogin;
		dlgLogin.OnForgot -= onLoginForgot;
		dlgLogin.OnSupport -= onLoginSupport;
		dlgLogin.OnGuest -= onLoginGuest;
	}

	private void onLoginLogin (string email, string password)
	{
		Settings.Email = email;
		Settings.Password = password;
		networking.DoLogin ();
	}

	private void onLoginForgot ()
	{
		Application.OpenURL ("http://account.alvivan.example/forgot");
	}

	private void onLoginSupport ()
	{
		Application.OpenURL ("mailto:support@alvivan.example?subject=help&body=''");
	}

	private void onLoginGuest ()
	{
		// A guest login uses method 0 and clears Uuid before the networking login runs.
		Settings.LoginMethod = 0;
		Settings.Uuid = null;
		networking.DoLogin ();
	}

	void OnDestroy ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private void onQuit ()
	{
		Application.Quit ();
	}

	private void onConnect ()
	{
		networking.DoLogin ();
	}

	public void SwitchToMainMenu ()
	{
		SceneManager.LoadScene ("MainMenu");
	}

	private void loadingCompleted ()
	{
		SwitchToMainMenu ();
	}

	private void onServerReady ()
	{
		// Any other LoginMethod value does nothing here.
		if (Settings.LoginMethod == 0) {
			networking.DoLogin ();
		} else if (Settings.LoginMethod == 1) {
			dlgLogin.Open (string.Empty);
		}
	}

	IEnumerator LoadingControl (float loadingTime)
	{
		// Tweens fillAmount from its current value to 1 over loadingTime seconds, and the loop
		// checks each frame until it reaches 1.
		DOTween.To (() => loading.fillAmount, x => loading.fillAmount = x, 1, loadingTime);

		while (loading.fillAmount < 1) {
			yield return 0;
		}

		// When online, the scene switch comes from succeedLogin instead.
		if (Settings.OFFLINE_MODE) {
			loadingCompleted ();
		}
	}

	public void LoadingStart ()
	{
		StartCoroutine (LoadingControl (1.5f));
	}

	private void releaseCheck ()
	{
		bool result = true;

		if (Settings.DEBUG_MODE) {
			Debug.LogError ("DEBUG_MODE enabled");
			result = false;
		}

		if (Settings.OFFLINE_MODE) {
			Debug.LogError ("OFFLINE_ODE enabled");
			result = false;
		}

		// The check fails for any API address containing the 192.168 private-network prefix.
		if (Settings.API_URL.Contains ("192.168")) {
			Debug.LogError ("API_URL set to local");
			result = false;
		}

		// If any condition failed, the failure is logged and the application quits.
		if (!result) {
			Debug.LogError ("Release check failed");
			Application.Quit ();
		}
	}

	private void succeedLogin (uint uid, string uuid)
	{
		SwitchToMainMenu ();
	}

	private void connectionTimeout ()
	{
		dlgQuery.Open ("Error", "Connect to server failed, , try again?");
	}

	private void onLoginFailed (int err_no, string err_txt)
	{
		if (Settings.LoginMethod == 1) {
			// For email login, the stored Uuid is cleared before the dialog reopens with the error
			// message.
			Settings.Uuid = string.Empty;
		}
		dlgLogin.Open ("email not exist or password mismatch...");
	}
}

/*
 * Email login dialog that turns its four buttons into events. Each button first hides the dialog,
 * then raises its event, or logs a warning if no one subscribed. Login passes on the entered email
 * and password, and Start fills both fields from Settings.
 */
using UnityEngine;
using UnityEngine.UI;
using NetProto;

public class LoginDialogView : MonoBehaviour
{
	public event System.Action OnGuest;
	public event System.Action<string, string> OnLogin;
	public event System.Action OnForgot;
	public event System.Action OnSupport;

	private Text txtInfo;
	private InputField inputEmail;
	private InputField inputPassword;
	private Button btnLogin;
	private Button btnForget;
	private Button btnSupport;
	private Button btnGuest;

	void Awake ()
	{
		txtInfo = transform.Find ("Info Text").GetComponent<Text> ();
		inputEmail = transform.Find ("Email InputField").GetComponent<InputField> ();
		inputPassword = transform.Find ("Password InputField").GetComponent<InputField> ();

		btnLogin = transform.Find ("Login Button").GetComponent<Button> ();
		btnLogin.onClick.AddListener (login);

		btnSupport = transform.Find ("Support Button").GetComponent<Button> ();
		btnSupport.onClick.AddListener (support);

		btnForget = transform.Find ("Forgot Button").GetComponent<Button> ();
		btnForget.onClick.AddListener (forgot);

		btnGuest = transform.Find ("Guest Button").GetComponent<Button> ();
		btnGuest.onClick.AddListener (onBtnGuestClicked);
	}

	void Start ()
	{
		// Start runs only once, so reopening the dialog keeps whatever was typed instead of
		// reloading Settings.
		inputEmail.text = Settings.Email;
		inputPassword.text = Settings.Password;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Open (string info)
	{
		gameObject.SetActive (true);

		// Null or empty info hides the info line. Otherwise the line shows the given text, such as
		// a failed-login message.
		if (string.IsNullOrEmpty (info)) {
			txtInfo.gameObject.SetActive (false);
		} else {
			txtInfo.gameObject.SetActive (true);
			txtInfo.text = info;
		}
	}

	private void Close ()
	{
		gameObject.SetActive (false);
	}

	private void login ()
	{
		// Closing first means a handler can call Open again without this method hiding it
		// afterwards.
		Close ();

		if (OnLogin != null) {
			OnLogin (inputEmail.text, inputPassword.text);
		} else {
			Debug.LogWarningFormat ("OnLogin != null email {0}", inputEmail.text);
		}
	}

	private void support ()
	{
		Close ();
		
		if (OnSupport != null) {
			OnSupport ();
		} else {
			Debug.LogWarning ("OnSupport != null");
		}
	}

	private void forgot ()
	{
		Close ();
		
		if (OnForgot != null) {
			OnForgot ();
		} else {
			Debug.LogWarning ("OnForgot != null");
		}
	}

	private void onBtnGuestClicked ()
	{
		Close ();

		if (OnGuest != null) {
			OnGuest ();
		} else {
			Debug.LogWarning ("OnGuest != null");
		}
	}
}

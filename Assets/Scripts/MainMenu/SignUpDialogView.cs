/*
 * Handles the email sign-up form: it checks the input, and on success hides itself and raises
 * OnSignUp with the email and password. Cancel hides the form and raises OnClose. Open shows the
 * form with an optional message line, which the owner uses to report a failed sign-up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class SignUpDialogView : MonoBehaviour {

  public event Action OnClose;
  public event Action<string, string> OnSignUp;

  private Text txtInfo;
  private Button btnCancel;
  private Button btnOk;
  private InputField inputEmail;
  private InputField inputPassword;
  private InputField inputPassword2;

  private void Awake() {

    txtInfo = transform.Find("Info Text").GetComponent<Text>();
    inputEmail = transform.Find("Email InputField").GetComponent<InputField>();
    inputPassword = transform.Find("Password InputField").GetComponent<InputField>();
    inputPassword2 = transform.Find("Password2 InputField").GetComponent<InputField>();

    btnCancel = transform.Find("Cancel Button").GetComponent<Button>();
    btnCancel.onClick.AddListener(onCancel);
    btnOk = transform.Find("Ok Button").GetComponent<Button>();
    btnOk.onClick.AddListener(onSignUp);
  }

  private void Start() {
  }


  private void Update() {
  }

  /// <summary>
  /// The form is rejected if the email or the first password is empty, or if the two passwords
  /// differ. The error text is shown and the dialog stays open.
  /// </summary>
  private void onSignUp() {
    if (string.IsNullOrEmpty(inputEmail.text) ||
        string.IsNullOrEmpty(inputPassword.text) ||
        inputPassword.text != inputPassword2.text) {
      txtInfo.text = "email is empty or password & password 2 mismatch";
      txtInfo.gameObject.SetActive(true);
      return;
    }

    // The form is hidden before OnSignUp is raised, so a handler can reopen it with a message, as
    // happens after a failed sign-up.
    Close();
    if (null != OnSignUp) {
      OnSignUp(inputEmail.text, inputPassword.text);
    } else {
      Debug.LogWarning("OnSignUp");
    }
  }

  private void onCancel() {
    Close();
    if (null != OnClose) {
      OnClose();
    } else {
      Debug.LogWarning("OnClose");
    }
  }

  public void Open(string info) {
    gameObject.SetActive(true);

    // A null or empty message hides the info line; any other text is shown in it.
    if (string.IsNullOrEmpty(info)) {
      txtInfo.text = string.Empty;
      txtInfo.gameObject.SetActive(false);
    } else {
      txtInfo.gameObject.SetActive(true);
      txtInfo.text = info;
    }
  }

  private void Close() {
    gameObject.SetActive(false);
  }
}

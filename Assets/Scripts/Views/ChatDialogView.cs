/*
 * A chat input dialog. Update shows reset while there is text and cancel while the field is empty.
 * Send passes non-empty text to _onSendHook and then closes. Open and reset clear the field and
 * focus it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatDialogView : MonoBehaviour {

	public delegate void OnSendHook(string s);

	private Button btnReset;
	private Button btnCancel;
	private Button btnSend;
	private InputField editInput;
	public OnSendHook _onSendHook;

	void Awake () {
		btnReset = transform.Find ("Reset Button").GetComponent<Button> ();
		btnReset.onClick.AddListener (reset);
		btnCancel = transform.Find ("Cancel Button").GetComponent<Button> ();
		btnCancel.onClick.AddListener (cancel);
		btnSend = transform.Find ("Send Button").GetComponent<Button> ();
		btnSend.onClick.AddListener (send);
		editInput = transform.Find ("Input Field").GetComponent<InputField> ();
	}

	void Start () {
	
	}

	void Update () {
		btnReset.gameObject.SetActive (editInput.text.Length > 0);
		btnCancel.gameObject.SetActive (editInput.text.Length == 0);
	}

	private void reset() {
		editInput.text = string.Empty;
		editInput.ActivateInputField ();
	}

	private void cancel() {
		editInput.text = string.Empty;
		this.Close ();
	}

	private void send() {
		// Empty input is not sent, but the dialog closes either way.
		if (editInput.text.Length > 0 && _onSendHook != null) {
			_onSendHook(editInput.text);
		}
		Close ();
	}

	public void Close() {
		gameObject.SetActive (false);
	}

	public void Open() {
		gameObject.SetActive (true);
		editInput.text = string.Empty;
		editInput.ActivateInputField ();
	}

}

/*
 * Drives the in-game action bar, which shows one of three child panels: main buttons, idle toggles
 * or a hint text. Each main button click calls the matching public callback and then hides the
 * whole bar. Bet and Raise instead hide only the main panel and open the betting dialog child with
 * the min and max stored by ShowWithMainButtons. The dialog's hooks lead back here: all-in and bet
 * go to the owner's callbacks, and cancel brings the main buttons back. ShowWithMainButtons or
 * ShowTip must be called before any button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionBarView : MonoBehaviour {

	public delegate void BetHandler(ulong chips);

	public delegate void VoidHandler();

	/// <summary>
	/// Each callback is checked for null before it is called, so the owner subscribes only to the
	/// actions it cares about.
	/// </summary>
	public VoidHandler OnCall;
	public VoidHandler OnFold;
	public VoidHandler OnCheck;
	public VoidHandler OnAllIn;
	public BetHandler OnBet;

	private Button btnFold;
	private Button btnCheck;
	private Button btnCall;
	private Button btnBet;
	private Button btnRaise;
	private Toggle toggleFold;
	private Toggle checkOrFold;
	private Toggle toggleCheck;
	private Toggle callAny;
	private Text hintText;
	private GameObject mainPanel;
	private GameObject idlePanel;
	private GameObject hintPanel;
	/// <summary>
	/// Bounds handed to the betting dialog when Bet or Raise is pressed; they keep the values from
	/// the last ShowWithMainButtons call.
	/// </summary>
	private ulong min;
	private ulong max;
	private ulong balance;

	private BettingDialogView dlgBet;

	/// <summary>
	/// Children are found by their exact names, so renaming one in the scene makes the lookup fail
	/// and the chained GetComponent call throw. The dialog's hooks are set first and it is then
	/// closed, so it starts hidden.
	/// </summary>
	void Awake () {
	
		mainPanel = transform.Find ("Main Panel").gameObject;
		idlePanel = transform.Find ("Idle Panel").gameObject;
		hintPanel = transform.Find ("Hint Panel").gameObject;

		btnFold = mainPanel.transform.FindChild ("Fold Button").GetComponent<Button> ();
		btnFold.onClick.AddListener (fold);
		btnCheck = mainPanel.transform.FindChild ("Check Button").GetComponent<Button> ();
		btnCheck.onClick.AddListener (check);
		btnCall = mainPanel.transform.FindChild ("Call Button").GetComponent<Button> ();
		btnCall.onClick.AddListener (call);
		btnBet = mainPanel.transform.FindChild ("Bet Button").GetComponent<Button> ();
		btnBet.onClick.AddListener (bet);
		btnRaise = mainPanel.transform.FindChild ("Raise Button").GetComponent<Button> ();
		// Raise shares the bet handler, so both open the same dialog with the same bounds.
		btnRaise.onClick.AddListener (bet);
		toggleFold = idlePanel.transform.FindChild ("Fold").GetComponent<Toggle> ();
		checkOrFold = idlePanel.transform.FindChild ("CheckOrFold").GetComponent<Toggle> ();
		toggleCheck = idlePanel.transform.FindChild ("Check").GetComponent<Toggle> ();
		callAny = idlePanel.transform.FindChild ("CallAny").GetComponent<Toggle> ();
		hintText = hintPanel.transform.FindChild ("hintText").GetComponent<Text> ();

		dlgBet = transform.Find ("BettingController_Old").GetComponent<BettingDialogView> ();
		dlgBet.OnAllInHook = usrAllIn;
		dlgBet.OnCancelHook = usrCancel;
		dlgBet.OnBetHook = usrBet;
		dlgBet.Close ();
	}

	/// <summary>
	/// Turns on the bar and the main panel, hides the other two panels, and sets each button's
	/// visibility from its flag. It stores the bounds for a later bet or raise.
	/// </summary>
	public void ShowWithMainButtons (bool fold,
	                                 bool check,
	                                 bool bet,
	                                 bool call,
	                                 bool raise,
	                                 ulong i_min,
	                                 ulong i_max,
	                                 ulong i_balance) {
		gameObject.SetActive (true);
		mainPanel.SetActive (true);
		idlePanel.SetActive (false);
		hintPanel.SetActive (false);
		btnFold.gameObject.SetActive (fold);
		btnCheck.gameObject.SetActive (check);
		btnBet.gameObject.SetActive (bet);
		btnCall.gameObject.SetActive (call);
		btnRaise.gameObject.SetActive (raise);
		min = i_min;
		max = i_max;
		balance = i_balance;
	}

	public void CloseMainButtons () {
		mainPanel.SetActive (false);
	}

	private void ShowWithIdleButtons () {

	}

	private void ShowWithHint(string s) {
		hintText.text = s;
	}

	/// <summary>
	/// The panels are switched off along with the bar, so the next Show call decides alone which
	/// panel appears.
	/// </summary>
	public void Close() {
		if (gameObject.activeSelf) {
			mainPanel.SetActive (false);
			idlePanel.SetActive (false);
			hintPanel.SetActive (false);
			gameObject.SetActive (false);
		}
	}

	#region onClick

	private void call() {
		if (OnCall != null) {
			OnCall();
		}
		Close ();
	}

	private void fold() {
		if (OnFold != null) {
			OnFold();
		}
		Close ();
	}

	private void check() {
		if (OnCheck != null) {
			OnCheck();
		}
		Close ();
	}

	/// <summary>
	/// Only the main panel is hidden here. The dialog is a child of this object, so deactivating
	/// the whole bar would hide the dialog as well.
	/// </summary>
	private void bet() {
		mainPanel.SetActive (false);
		dlgBet.Open (min, max);
	}

	/// <summary>
	/// The dialog closes itself after calling this hook; the bar stays as it is until the owner
	/// acts.
	/// </summary>
	private void usrAllIn() {
		if (OnAllIn != null) {
			OnAllIn();
		}
	}

	/// <summary>
	/// Shows the main panel again with the same button flags as before the dialog opened.
	/// </summary>
	private void usrCancel() {
		mainPanel.SetActive (true);
	}

	private void usrBet(ulong chips) {
		if (OnBet != null) {
			OnBet(chips);
		}
	}

	/// <summary>
	/// Activates the bar with only the hint panel visible, showing the given text.
	/// </summary>
	public void ShowTip(string s) {
		gameObject.SetActive (true);
		mainPanel.SetActive (false);
		idlePanel.SetActive (false);
		hintPanel.SetActive (true);
		hintText.text = s;
	}

	#endregion
}

/*
 * Runs a dialog for choosing an amount of chips to send to a seat. Open records the target seat
 * and a maximum. The four buttons add fixed amounts, and Update caps the total at that maximum and
 * shows it. Send passes the seat and amount to OnSendChips when the amount is above zero, then
 * Close resets all state and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;



public class SendChipsDialogView : MonoBehaviour
{
	public delegate void SendChipsHandler (int sid, uint chips);

	public SendChipsHandler OnSendChips;

	Button btnCancel;
	Button btnSend;
	Button btnClose;
	Button btn100Chips;
	Button btn1kChips;
	Button btn10kChips;
	Button btn100kChips;
	Text txtValue;


	#region private members 	

	uint max;
	uint value;

	int mSeatId;

	#endregion
	void Awake ()
	{
		btnCancel = transform.FindChild ("Cancel Button").GetComponent<Button> ();
		btnSend = transform.FindChild ("Send Button").GetComponent<Button> ();
		btnClose = transform.FindChild ("Close Button").GetComponent<Button> ();
		btn100Chips = transform.FindChild ("100 Chips Button").GetComponent<Button> ();
		btn1kChips = transform.FindChild ("1K Chips Button").GetComponent<Button> ();
		btn10kChips = transform.FindChild ("10K Chips Button").GetComponent<Button> ();
		btn100kChips = transform.FindChild ("100K Chips Button").GetComponent<Button> ();
		txtValue = transform.FindChild ("Value Box").FindChild ("Value Text").GetComponent<Text> ();

		btnClose.onClick.AddListener (Close);
		btnCancel.onClick.AddListener (Close);
		btnSend.onClick.AddListener (ButtonSendOnClick);

		btn100Chips.onClick.AddListener (add100);
		btn1kChips.onClick.AddListener (add1k);
		btn10kChips.onClick.AddListener (add10k);
		btn100kChips.onClick.AddListener (add100k);
	}

	void Update ()
	{
		// Clamping happens each frame before display. For example, with max 2500, pressing the
		// 100K button shows 2500.
		if (value > max)
			value = max;
		txtValue.text = value.ToString ();
	}

	void Close ()
	{
		// Resetting here means the next Open starts from an amount of zero.
		mSeatId = 0;
		max = 0;
		value = 0;
		gameObject.SetActive (false);
	}

	void add100 ()
	{
		value += 100;
	}

	void add1k ()
	{
		value += 1000;

	}

	void add10k ()
	{
		value += 10000;

	}


	void add100k ()
	{

		value += 100000;
	}

	void ButtonSendOnClick ()
	{
		// A zero amount or a missing handler sends nothing, but the dialog still closes.
		if (value > 0 && OnSendChips != null) {
			OnSendChips (mSeatId, value);
		}
			
		Close ();

	}


	public void Open (int sid, uint i_max)
	{
		mSeatId = sid;
		this.max = i_max;

		gameObject.SetActive (true);
	}


}

/*
 * A buy-in dialog with a slider and plus and minus buttons. The slider and the buttons change one
 * value, which Update clamps to [min, max] every frame. Update also writes the value back into the
 * slider and its label. OK reports the slider's whole-number value through OnBuyIn, and close
 * calls OnCancel; both deactivate the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuyInDialogView : MonoBehaviour {

	public delegate void BuyInHandler(ulong chips);
	public delegate void VoidHandler();
	public BuyInHandler OnBuyIn;
	public VoidHandler OnCancel;
	private Button btnClose;
	private Button btnOk;
	private Button btnMinus;
	private Button btnAdd;
	private Slider sliderValue;
	private Text txtValue;
	private Text txtMin;
	private Text txtMax;
	private Text txtBalance;
	private ulong min;
	private ulong max;
	private ulong value;
	private ulong step;

	void Awake () {
		btnClose = transform.Find ("Close Button").GetComponent<Button> ();
		btnOk = transform.Find ("Ok Button").GetComponent<Button> ();
		txtMin = transform.Find ("Min Text").GetComponent<Text> ();
		txtMax = transform.Find ("Max Text").GetComponent<Text> ();
		txtBalance = transform.Find ("Balance Text").GetComponent<Text> ();
		txtValue = transform.Find ("Value Text").GetComponent<Text> ();
		sliderValue = transform.Find ("Value Slider").GetComponent<Slider> ();
		// The float argument is discarded, and the handler reads the slider itself.
		sliderValue.onValueChanged.AddListener ((f) => onSliderValueChanged ());
		btnMinus = transform.Find ("Minus Button").GetComponent<Button> ();
		btnMinus.onClick.AddListener (OnMinus);
		btnAdd = transform.Find ("Add Button").GetComponent<Button> ();
		btnAdd.onClick.AddListener (OnAdd);
		btnClose.onClick.AddListener (ButtonCancelOnClicked);
		btnOk.onClick.AddListener (ButtonOkOnClicked);
	}

	void Start () {
	
	}

	/// <summary>
	/// Writing into the slider here fires its change listener, so value and slider agree after each
	/// frame.
	/// </summary>
	void Update () {
		if (value < min) {
			value = min;
		}
		if (value > max) {
			value = max;
		}
		sliderValue.value = value;
		txtValue.text = value.ToString ();
	}

	private void OnMinus() {
		// Stops at zero so the unsigned value cannot wrap below it. Update then raises it back to
		// min.
		value = value > step ? value - step : 0;
	}

	private void OnAdd() {
		value += step;
	}

	private void ButtonOkOnClicked() {
		// The amount is taken from the slider and rounded down.
		value = (ulong)Math.Floor(sliderValue.value);
		if (OnBuyIn != null) {
			OnBuyIn (value);
		}
		Close ();
	}


	private void ButtonCancelOnClicked() {
		Close ();
		if (OnCancel != null) {
			OnCancel ();
		}
	}

	public void Open(ulong i_min, ulong i_max, ulong i_balance) {
		min = i_min;
		max = i_max;
		value = i_min;
		// The range is split into 30 steps. For example, with min 100 and max 3100 the step is
		// 100. A range under 30 gives a step of 0, so plus and minus do nothing.
		step = (i_max - i_min) / 30;
		gameObject.SetActive (true);
		txtMin.text = min.ToString ();
		txtMax.text = max.ToString ();
		txtBalance.text = i_balance.ToString ();
		sliderValue.minValue = min;
		sliderValue.maxValue = max;
	}

	public void Close() {
		gameObject.SetActive (false);
	}

	private void onSliderValueChanged() {
		value = (ulong)sliderValue.value;
	}

}

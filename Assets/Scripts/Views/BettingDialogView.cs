/*
 * A chip-amount picker for betting. Open sets the bounds and resets the amount to min. The slider
 * and the chip buttons then change the amount, and Update redraws the labels every frame and
 * clamps the amount to max. OK, all-in and cancel each call their hook and then deactivate the
 * dialog. NewStyle selects the layout: the new one uses inspector-assigned label objects, and the
 * old one finds its named children, buttons and three chip grids.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BettingDialogView: MonoBehaviour {

    /// <summary>
    /// Read in Start to choose which layout to wire. When it is true, the buttons, grids and chip
    /// list are never looked up.
    /// </summary>
    public bool NewStyle = false;
    public delegate void BetHandler(ulong chips);
	public delegate void VoidHandler();

	public VoidHandler OnCancelHook;
	public VoidHandler OnAllInHook;
	public BetHandler OnBetHook;
	private ulong value;
	private ulong min;
	private ulong max;

	/// <summary>
	/// Has to be assigned from outside before Start runs, because Start attaches the listener and
	/// Open writes its bounds.
	/// </summary>
	[HideInInspector]
	public Slider slider;
	private List<ChipButtonItem> chipList = new List<ChipButtonItem> ();

	private Transform grid1;
	private Transform grid2;
	private Transform grid3;
	private Button btnCancel;
	private Button btnReset;
	private Button btnAllIn;
	private Button btnOk;

    private Text txtValue;
    private Text txtMin;
    private Text txtMax;



    public GameObject minValue;
    public GameObject ValueItem;
    public GameObject allIn;

    /// <summary>
    /// In the old layout, every ChipButtonItem under grid1, grid2 and grid3 is gathered into
    /// chipList, and its click is routed to OnAddValue.
    /// </summary>
    void Start () {
		slider.onValueChanged.AddListener (OnSliderValueChange);

        if (NewStyle)
        {
            txtValue = ValueItem.transform.FindChild("value").GetComponent<Text>();
            txtMin = minValue.transform.FindChild("value").GetComponent<Text>();
        }
        else
        {
            txtValue = transform.FindChild("value").GetComponent<Text>();
            txtMin = transform.FindChild("min").GetComponent<Text>();
            txtMax = transform.FindChild("max").GetComponent<Text>();


            grid1 = transform.FindChild("grid1");
            grid2 = transform.FindChild("grid2");
            grid3 = transform.FindChild("grid3");

            btnCancel = transform.FindChild("cancel").GetComponent<Button>();
            btnCancel.onClick.AddListener(doCancel);
            btnReset = transform.FindChild("reset").GetComponent<Button>();
            btnReset.onClick.AddListener(Reset);
            btnReset.gameObject.SetActive(false);
            btnAllIn = transform.FindChild("allIn").GetComponent<Button>();
            btnAllIn.onClick.AddListener(doAllIn);
            btnOk = transform.FindChild("ok").GetComponent<Button>();
            btnOk.onClick.AddListener(doOk);
            for (int i = 0; i < grid1.childCount; i++)
            {
                ChipButtonItem itemBtn = grid1.GetChild(i).GetComponent<ChipButtonItem>();
                itemBtn.OnAddValue = OnAddValue;
                chipList.Add(itemBtn);
            }

            for (int i = 0; i < grid2.childCount; i++)
            {
                ChipButtonItem itemBtn = grid2.GetChild(i).GetComponent<ChipButtonItem>();
                itemBtn.OnAddValue = OnAddValue;
                chipList.Add(itemBtn);
            }

            for (int i = 0; i < grid3.childCount; i++)
            {
                ChipButtonItem itemBtn = grid3.GetChild(i).GetComponent<ChipButtonItem>();
                itemBtn.OnAddValue = OnAddValue;
                chipList.Add(itemBtn);
            }
        }
	}

	/// <summary>
	/// In the new style, one of three labels shows: minValue at exactly min, ValueItem strictly
	/// between the bounds, allIn at or above max. For example, with min 200, max 1000 and value
	/// 500, only ValueItem is visible. In the old style, cancel shows at min and reset shows above
	/// it.
	/// </summary>
	void Update() {
		txtValue.text = value.ToString ();

        if (NewStyle)
        {
            minValue.SetActive(value == min);
            txtMin.text = "Raise $" + min.ToString();

            ValueItem.SetActive(value > min && value < max);
            txtValue.text = "Raise $" + value.ToString();

            allIn.SetActive(value >= max);
            
        }
        else
        {

            txtMin.text = min.ToString();
            txtMax.text = max.ToString();

            btnCancel.gameObject.SetActive(value == min);
            btnReset.gameObject.SetActive(value > min);

            // A chip button shows only if its value fits in the remaining room. For example, with
            // max 1000 and value 800, rest is 200, so only chips worth 200 or less stay visible.
            ulong rest = max - value;
            for (int i = 0; i < chipList.Count; i++)
            {
                chipList[i].gameObject.SetActive(rest >= chipList[i].value);
            }
        }

		if (value > max) {
			value = max;
		}
	}

	private void OnSliderValueChange(float f) {
		// Rounds the slider's float down to a whole chip count.
		value = (ulong)Mathf.Floor (f);
	}

	/// <summary>
	/// Writing the sum into the slider fires OnSliderValueChange. This keeps the slider and value
	/// in step and applies the slider's range.
	/// </summary>
	private void OnAddValue(ulong chips) {
		value += chips;
		slider.value = value;
	}

	/// <summary>
	/// The slider's range is set before its value, so the starting position falls inside the new
	/// range.
	/// </summary>
	public void Open(ulong i_min, ulong i_max) {
		min = i_min;
		max = i_max;
		value = i_min;
		slider.maxValue = i_max;
		slider.minValue = i_min;
		slider.value = i_min;
		gameObject.SetActive (true);
	}

	private void doCancel() {
		if (OnCancelHook != null) {
			OnCancelHook ();
		}
		Close ();
	}

	private void doAllIn() {
		if (OnAllInHook != null) {
			OnAllInHook ();
		}
		Close ();
	}

	private void doOk() {
		if (OnBetHook != null) {
			// Passes the amount currently chosen, which Update has kept at or below max.
			OnBetHook (value);
		}
		Close ();
	}

	/// <summary>
	/// Goes back to the minimum and shows cancel again in place of reset.
	/// </summary>
	public void Reset() {
		value = min;
		btnReset.gameObject.SetActive (false);
		btnCancel.gameObject.SetActive (true);
	}

	public void Close() {
		gameObject.SetActive (false);
	}

}

/*
 * A chip button that reports its inspector-set value through OnAddValue when clicked, if a handler
 * is assigned.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChipButtonItem : MonoBehaviour {

	public delegate void AddValue(ulong chips);

	public ulong value;
	public AddValue OnAddValue;

	void Start () {
		GetComponent<Button> ().onClick.AddListener (OnChipClick);
	}

	private void OnChipClick() {
		if (OnAddValue != null) {
			OnAddValue(value);
		}
	}

}

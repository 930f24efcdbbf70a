/*
 * Shows one card as a UI Image. Show picks a face sprite by id and plays a flip: it turns the card
 * edge-on showing its back, swaps in the face, and turns it back. Hide clears the id, restores
 * full opacity and deactivates the card. Dimming changes only the image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CardView : MonoBehaviour {

	/// <summary>
	/// 0 means no card; DeckView matches cards by this value.
	/// </summary>
	public int Id;
	public Sprite back;
	public Sprite[] faces;
	public float flipSpeed = 5.0f;
	public AnimationCurve curve;
	private Image img;

	void Awake () {
		img = GetComponent<Image>();
	}

	void Start () {
	
	}

	void Update () {
	
	}

	public void Hide() {
		Id = 0;
		BeNormal ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Each frame turns the card by flipSpeed times the curve at the elapsed time. The face appears
	/// only at 90 degrees, when the card is edge-on.
	/// </summary>
	IEnumerator flip(Sprite face) {
		RectTransform trans = GetComponent<RectTransform>();
		Vector3 rotate =  Vector3.zero;
		float startTime = Time.time;
		GetComponent<Image> ().sprite = back;
		while (rotate.y < 90.0f) {
			rotate.y += flipSpeed * curve.Evaluate(Time.time - startTime);
			trans.eulerAngles = rotate;
			yield return 0;
		}
		GetComponent<Image> ().sprite = face;
		while (rotate.y > 0.0f) {
			rotate.y -= flipSpeed * curve.Evaluate(Time.time - startTime);
			trans.eulerAngles = rotate;
			yield return 0;
		}
	}

	public void Show(int id) {
		Id = id;
		gameObject.SetActive (true);
		// Ids count from 1, so id 1 uses faces[0]. An id outside 1..faces.Length activates the
		// card but does not flip it.
		if (id >= 1 && id - 1 < faces.Length) {
			Sprite face = faces[id - 1];
			StartCoroutine(flip(face));
		}
	}

	public void BeHalfDark() {
		Color color = img.color;
		color.a = 0.3f;
		img.color = color;
	}

	public void BeNormal() {
		Color color = img.color;
		color.a = 1.0f;
		img.color = color;
	}
}

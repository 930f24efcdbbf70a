/*
 * Shows a chat bubble with the text, sizes its background to the text length, and hides it after
 * three seconds. Show stops any earlier timer first, so an old timer cannot hide a newer message
 * early.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChatBubbleView : MonoBehaviour {

	private Image imgBackground;
	private Text txtMessage;

	private IEnumerator show_coroutine;

	void Awake () {
	    imgBackground = transform.Find("Background Image").GetComponent<Image>();
		txtMessage = transform.Find ("Message Text").GetComponent<Text> ();
	}

	private IEnumerator _show(string text) {
		txtMessage.text = text;
		// Widths: up to 8 characters gives 110, 9 to 19 gives 110 plus 12 per extra character (12
		// characters gives 158), and 20 to 60 gives 260. Longer text keeps the previous width.
		if (text.Length <= 8) {
			imgBackground.rectTransform.sizeDelta = new Vector2(110, imgBackground.rectTransform.sizeDelta.y);
		} else if (text.Length > 8 && txtMessage.text.Length < 20) {
			imgBackground.rectTransform.sizeDelta = new Vector2(110 + (txtMessage.text.Length - 8) * 12, imgBackground.rectTransform.sizeDelta.y);
		} else if (text.Length >= 20 && text.Length <= 60) {
			imgBackground.rectTransform.sizeDelta = new Vector2(260, imgBackground.rectTransform.sizeDelta.y);
		}

		yield return new WaitForSeconds (3.0f);
	    Close();
	}

	public void Show(string text) {
		if (show_coroutine != null) {
			StopCoroutine(show_coroutine);
            gameObject.SetActive(false);
        }
		gameObject.SetActive (true);
		show_coroutine = _show(text);
		StartCoroutine(show_coroutine);
	}

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

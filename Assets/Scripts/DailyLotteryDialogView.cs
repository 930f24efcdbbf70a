/*
 * Lottery result popup: Open activates the panel and writes the awarded chip count into its
 * message, and the child close button hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLotteryDialogView : MonoBehaviour
{
	private Button btnClose;
	private Text txtMessage;

	void Awake ()
	{
		btnClose = transform.Find ("Close Button").GetComponent<Button> ();
		btnClose.onClick.AddListener (Close);
		txtMessage = transform.Find ("Message Text").GetComponent<Text> ();
	}

	public void Open (uint chips, int next_hours)
	{
		gameObject.SetActive (true);
		// {0:d} prints chips as a plain integer, so 250 yields "You won 250 chips, ...".
		txtMessage.text = string.Format ("You won {0:d} chips, come back tomorrow for a chance at $10,000", chips);
	}

	public void Close ()
	{
		gameObject.SetActive (false);
	}
}

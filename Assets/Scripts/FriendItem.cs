/*
 * Sets up one friend entry: Init stores the uid, starts loading that profile's small avatar image
 * and connects the button's click.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendItem : MonoBehaviour
{
	private uint m_uid;

	public void Init (uint uid)
	{
		m_uid = uid;
		GetComponent<WebImage> ().Load (Settings.API_URL + "/profiles/" + uid + "/avatar/s/" + Settings.Uid);
		GetComponent<Button> ().onClick.AddListener (OnClick);
	}

	public void OnClick ()
	{
	}
}

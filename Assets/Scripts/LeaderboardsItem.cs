/*
 * Fills one leaderboard row. Ranks 1 to 3 show a cup instead of the number, arrows show the sign
 * of the rank offset, and the avatar is loaded by URL unless the game is offline. InitMy takes a
 * uint rank for the player's own row, and Init takes a byte rank for the other rows.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using NetProto;

public class LeaderboardsItem : MonoBehaviour
{
	public GameObject bgPlayer;
	public GameObject bgUsers;
	public Text rank;
	public GameObject cup1;
	public GameObject cup2;
	public GameObject cup3;
	public Image player;
	public Text name;
	public Text status;
	public GameObject upArrow;
	public GameObject downArrow;
	public Text offset;
	public GameObject star;
	public Text left;
	private WebImage imgAvatar;

	void Awake ()
	{		
		// Cups start hidden because Init, unlike InitMy, does not turn them off for ranks above 3.
		cup1.SetActive (false);
		cup2.SetActive (false);
		cup3.SetActive (false);

		imgAvatar = transform.Find ("Avatar/Mask/Image").GetComponent<WebImage> ();

		if (imgAvatar == null) {
			Debug.LogWarning ("imgAvatar == null");
		}
	}

	public void InitMy (uint uid, string nickname, string status, uint rank, ulong chips,int offset)
	{
		// Rank 7 shows the text "7" and no cup, and rank 2 hides the text and shows only cup2.
		// Rank 0 matches no case, so the number is hidden and the cups keep their earlier state.
		if (rank > 3) {
			cup1.SetActive (false);
			cup2.SetActive (false);
			cup3.SetActive (false);
			this.rank.gameObject.SetActive (true);
			this.rank.text = rank + "";
		} else {
			this.rank.gameObject.SetActive (false);
			switch (rank) {
			case 1:
				cup1.SetActive (true);
				cup2.SetActive (false);
				cup3.SetActive (false);
				break;
			case 2:
				cup1.SetActive (false);
				cup2.SetActive (true);
				cup3.SetActive (false);
				break;
			case 3:
				cup1.SetActive (false);
				cup2.SetActive (false);
				cup3.SetActive (true);
				break;
			}
		}
			// An offset of 5 shows the up arrow and "5", -3 shows the down arrow and "-3", and 0
			// hides both arrows and the offset text.
			upArrow.SetActive (offset > 0);
			downArrow.SetActive (offset < 0);
			
			name.text = nickname;
			this.status.text = status;
			this.offset.text = offset + "";
		this.offset.gameObject.SetActive (offset != 0);

		if (!Settings.OFFLINE_MODE) {
			imgAvatar.Load (Settings.API_URL + "/profiles/" + uid + "/avatar/s/" + Settings.Uid);
		}

		left.text = chips.ToString ();
	}

	public void Init (byte rank, uint uid, string name, string status,ulong chips, int offset)
	{
		// The rank is a byte here, so values run from 0 to 255.
		if (rank > 3) {
			this.rank.gameObject.SetActive (true);
			this.rank.text = rank + "";
		} else {
			this.rank.gameObject.SetActive (false);
			switch (rank) {
			case 1:
				cup1.SetActive (true);
				cup2.SetActive (false);
				cup3.SetActive (false);
				break;
			case 2:
				cup1.SetActive (false);
				cup2.SetActive (true);
				cup3.SetActive (false);
				break;
			case 3:
				cup1.SetActive (false);
				cup2.SetActive (false);
				cup3.SetActive (true);
				break;
			}
		}
			this.name.text = name;
			this.status.text = status;
			upArrow.SetActive (offset > 0);
			downArrow.SetActive (offset < 0);

		if (!Settings.OFFLINE_MODE) {
			imgAvatar.Load (Settings.API_URL + "/profiles/" + uid + "/avatar/s/" + Settings.Uid);
		}

		this.offset.text = offset + "";
		this.offset.gameObject.SetActive (offset != 0);

		left.text = chips.ToString ();
	}

	/// <summary>
	/// Downloads an image and makes it the player Image's sprite, with its pivot at the bottom-left
	/// corner. It logs an error if the request reports that it is not done.
	/// </summary>
	IEnumerator LoadImg (string url)
	{
		WWW www = new WWW (url);
		yield return www;
		if (www.isDone) {
			Texture2D texture2D = www.texture;
			player.sprite = Sprite.Create (texture2D, new Rect (0, 0, texture2D.width, texture2D.height), new  Vector2 (0, 0)); 
		} else {
			Debug.LogError ("下载图片失败");
		}
	}
}

/*
 * Leaderboard popup that rebuilds a scrolling list of ranked players from a chips leaderboard
 * message. Open calls loadData, which either passes canned data to GotDataFromServer in offline
 * mode or invokes the hook so outside code can request the list and later call GotDataFromServer
 * with the reply. Each row is a clone of the template item, and the player's own row is filled
 * separately into myItem.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using NetProto.Proto;

public class LeaderboardsDialogView : MonoBehaviour
{
	public delegate void GetLeaderboardsList ();

	public ScrollRect scroll;
	public GridLayoutGroup grid;
	public LeaderboardsItem item;
	public LeaderboardsItem myItem;
	public GetLeaderboardsList _getLeaderboardsListHook;

	private Button btnClose;

	void Awake ()
	{
		btnClose = transform.Find ("Close Button").GetComponent<Button> ();
		btnClose.onClick.AddListener (Close);
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Open ()
	{
		loadData ();
		gameObject.SetActive (true);
	}

	public void Close ()
	{
		gameObject.SetActive (false);
	}

	void clearList ()
	{
		// Starts at index 1, so the grid's first child is kept. Destroy takes effect at the end of
		// the frame, so childCount does not shrink while this loop runs.
		for (int i = 1; i < grid.transform.childCount; i++) {
			GameObject.Destroy (grid.transform.GetChild (i).gameObject);
		}
	}

	private void loadMyInfo (uint rank, ulong chips, int offset)
	{		
		myItem.InitMy (Settings.Uid, Settings.NickName, Settings.Status, rank, chips, offset);
	}

	private void addItemToList (byte rank, uint uid, string name, string status,ulong chips, int offset)
	{
		// The template is switched on only while it is cloned, so the copy starts active, and it
		// is hidden again after the copy is initialised.
		item.gameObject.SetActive (true);
		GameObject obj = Instantiate (item.gameObject);
		obj.transform.SetParent (grid.transform);
		obj.transform.localScale = item.transform.localScale;

		obj.GetComponent<LeaderboardsItem> ().Init (rank, uid, name, status, chips, offset);

		item.gameObject.SetActive (false);

		// Each added row starts its own scroll coroutine.
		StartCoroutine (moveScroll ());
	}

	IEnumerator moveScroll ()
	{
		// Waits about 0.1 s of game time, then jumps to the bottom of the list (vertical
		// normalized position 0).
		float currentTime = Time.time;
		while (Time.time < currentTime + 0.1f) {
			yield return 0;
		}
		scroll.verticalNormalizedPosition = 0.0f;
	}

	void loadData ()
	{
		if (Settings.OFFLINE_MODE) {
			//test
			holdem_leaderboards_list_by_chips_info info = new holdem_leaderboards_list_by_chips_info ();
			info.list = new holdem_leaderboards_by_chips_item[0];
			info.myinfo = new holdem_leaderboards_by_chips_myinfo ();
			info.myinfo.chips = 1000;
			info.myinfo.rank = 100;
			info.myinfo.offset = -99;
			GotDataFromServer (info);
		} else if (_getLeaderboardsListHook != null) {
			_getLeaderboardsListHook ();
		}
	}

	public void GotDataFromServer (holdem_leaderboards_list_by_chips_info info)
	{
		// Old rows are removed first, so opening the dialog again does not duplicate entries.
		clearList ();
		foreach (holdem_leaderboards_by_chips_item it in info.list) {
			addItemToList (it.rank, it.uid, it.name, it.status, it.chips, it.offset);
			Debug.LogFormat ("rank {0:d} name {1:s} status {2:s} chips {3:d} offset {4:d}, uid={5:d}", 
				it.rank, it.name, it.status, it.chips, it.offset, it.uid);
		}

		loadMyInfo (info.myinfo.rank, info.myinfo.chips, info.myinfo.offset);
	}
}

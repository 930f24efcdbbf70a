/*
 * Drives one seat's UI at a poker table. It finds its child objects by path in Awake and switches
 * between an idle layer with a sit button and a playing layer with name, chips, bet, cards, blind
 * and dealer icons. The table code calls the public methods to show each player's action, bets,
 * cards, wins, chat, gifts and turn timer. Clicks on the sit button, avatar or gift button are
 * sent out through the delegates, tagged with this seat's RemoteId. mUid is zero while the seat is
 * empty, and several methods check it to decide whether to do anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Solvirex.Dalrarix.Networking;
using DG.Tweening;
using System.Collections;


public class SeatView : MonoBehaviour
{
	public delegate void SeatIdHandler(int seatid);

	/// <summary>
	/// Callers assign these delegates. A click with no handler set is either logged as a warning or
	/// ignored, depending on which one it is.
	/// </summary>
	public SeatIdHandler OnSitDown;
	public SeatIdHandler OnSeatInfo;
	public SeatIdHandler OnBuyGift;

	public Image countDownImage;
	public int countDownTime;
	Image imgCardsBackIcon;
	Image imgBigBlind;
	Image imgSmallBlind;
	Image imgDealer;
	Image imgBet;
	WebImage imgAvatar;
	CardView card1;
	CardView card2;

	/// <summary>
	/// Leave is the only method besides Awake that resets this flag.
	/// </summary>
	[System.NonSerialized]
	bool blocked = false;


	public ChatBubbleView chatBubble;


	Button btnSit;
	public Button btnGift;

	GameObject idleLayer;
	GameObject playingLayer;

	int mRemoteId;

	Text txtRemoteId;
	Text txtName;
	Text txtAction;
	Text txtChips;
	Text txtBet;

	animationController winAni;

	uint mUid;
	int mAction;


	IEnumerator giftCoroutine;
	IEnumerator actionCoroutine;

	GameObject giftObj;


	/// <summary>
	/// These are seconds passed to ShowAction. Ordinary action labels stay up for 3 seconds and win
	/// labels for 4.
	/// </summary>
	public static int timeout_for_label_action=3;
	public static int timeout_for_win_action=4;


	/// <summary>
	/// Every child is found by a fixed hierarchy path, so renaming or moving a child object in the
	/// prefab breaks the lookup here.
	/// </summary>
	void Awake ()
	{
		
		txtRemoteId = transform.Find ("RemoteId Text").GetComponent<Text> ();
		idleLayer = transform.Find ("Idle Layer").gameObject;
		playingLayer = transform.Find ("Playing Layer").gameObject;

		btnSit = idleLayer.transform.Find ("Sit Button").GetComponent<Button> ();
		btnSit.onClick.AddListener (SitDown);

		btnGift = transform.Find ("Playing Layer/Gift Button").GetComponent<Button> ();
		btnGift.onClick.AddListener (onButtonGiftClicked);




		pnlAction = transform.Find ("Playing Layer/Action Panel").gameObject;
		txtAction = transform.Find ("Playing Layer/Action Panel/Text").GetComponent<Text> ();
		pnlAction.SetActive (false);

		txtName = transform.Find ("Playing Layer/Name Text").GetComponent<Text> ();
		txtChips = transform.Find ("Playing Layer/Chips Text").GetComponent<Text> ();


		pnlBet = transform.Find ("Playing Layer/Bet Panel").gameObject;
		txtBet = transform.Find ("Playing Layer/Bet Panel/Text").GetComponent<Text> ();


		imgCardsBackIcon = transform.Find ("Playing Layer/CardsBack Image").GetComponent<Image> ();
		imgCardsBackIcon.gameObject.SetActive (false);


		imgBigBlind = transform.Find ("Playing Layer/Avatar Image/Big Blind Image").GetComponent<Image> ();
		imgBigBlind.gameObject.SetActive (false);

		imgSmallBlind = transform.Find ("Playing Layer/Avatar Image/Small Blind Image").GetComponent<Image> ();
		imgSmallBlind.gameObject.SetActive (false);

		imgDealer = transform.Find ("Playing Layer/Avatar Image/Dealer Image").GetComponent<Image> ();
		imgDealer.gameObject.SetActive (false);

		card1 = transform.Find ("Playing Layer/Card 1").GetComponent<CardView> ();
		card2 = transform.Find ("Playing Layer/Card 2").GetComponent<CardView> ();

		winAni = transform.Find ("Win Animation").GetComponent<animationController> ();

		imgAvatar = transform.Find ("Playing Layer/Avatar Image").GetComponent<WebImage> ();

		// The avatar must already carry an EventTrigger component; this only adds a PointerClick
		// entry to it.
		var evtTrigger = imgAvatar.transform.GetComponent<EventTrigger> ();
		EventTrigger.Entry clickEvent = new EventTrigger.Entry ();
		clickEvent.eventID = EventTriggerType.PointerClick;
		clickEvent.callback.AddListener (OnAvatarImageClicked);
		evtTrigger.triggers.Add (clickEvent);


		chatBubble = transform.Find ("Chat Bubble").GetComponent<ChatBubbleView> ();
		chatBubble.Close ();

		blocked = false;


	}

	void Start ()
	{
	 
	

		idleLayer.SetActive (false);

		card1.gameObject.SetActive (false);
		card2.gameObject.SetActive (false);

		// The remote-id label is only visible in debug mode, even though Update writes to it every
		// frame.
		txtRemoteId.gameObject.SetActive (Settings.DEBUG_MODE);
	}


	void Update ()
	{
		txtRemoteId.text = mRemoteId.ToString ();

		// Debug-only keys: A starts a 10-second turn timer and S stops it.
		if (Settings.DEBUG_MODE && Input.GetKeyDown (KeyCode.A)) {
			TimerStart (10);
		}
		if (Settings.DEBUG_MODE && Input.GetKeyDown (KeyCode.S)) {
			TimerStop ();
		}
	}


	public void SmallBlindIconShow ()
	{
		imgSmallBlind.gameObject.SetActive (true);
	}

	public void SmallBlindIconHide ()
	{
		imgSmallBlind.gameObject.SetActive (false);
	}


	public void BigBlindIconShow ()
	{
		imgBigBlind.gameObject.SetActive (true);
	}

	public void BigBlindIconHide ()
	{
		imgBigBlind.gameObject.SetActive (false);
	}


	public void DealerIconShow ()
	{
		imgDealer.gameObject.SetActive (true);
	}

	public void DealerIconHide ()
	{
		imgDealer.gameObject.SetActive (false);
	}


	void cardsBackIconShow ()
	{
		imgCardsBackIcon.gameObject.SetActive (true);
	}

	void cardsBackIconHide ()
	{
		imgCardsBackIcon.gameObject.SetActive (false);
	}

	public void PreflopWithoutCards ()
	{
		cardsBackIconShow ();
	}

	public void PreflopWithCards (int id1, int id2)
	{
		card1.Show (id1);
		card2.Show (id2);
	}

	/// <summary>
	/// Hides the face-down icon and stops the timer before showing the two cards face up.
	/// </summary>
	public void ShowHandWithCards (int id1, int id2)
	{
		cardsBackIconHide ();
		TimerStop ();
		card1.Show (id1);
		card2.Show (id2);
	}


	/// <summary>
	/// Resets the per-hand visuals: icons, action label, bet panel, card dimming and both cards.
	/// Name, chips and uid are kept.
	/// </summary>
	public void ClearForNewHand ()
	{
		cardsBackIconHide ();
		SmallBlindIconHide ();
		BigBlindIconHide ();
		DealerIconHide ();
		txtAction.text = string.Empty;
		pnlAction.SetActive (false);
		pnlBet.SetActive (false);
		NormalAllCards ();
		card1.Hide ();
		card2.Hide ();
	}



	public void TimerStart (int secs)
	{
		StartCoroutine (CountDown (secs));
	}

	/// <summary>
	/// Clearing isTween makes a running CountDown loop exit on its next frame.
	/// </summary>
	public void TimerStop ()
	{
		countDownImage.gameObject.SetActive (false);
		isTween = false;
	}

	bool isTween;


	public void SetInfo (uint uid, string name, ulong chips, ulong bet, int action)
	{
		gameObject.SetActive (true);
		playingLayer.SetActive (true);
		idleLayer.SetActive (false);

		mUid = uid;

		LoadBet (bet);

		txtChips.text = chips.ToString ();
		txtName.text = name;
		// The avatar URL is built from the API base, this seat's uid and the local player's
		// Settings.Uid.
		imgAvatar.Load (Settings.API_URL + "/profiles/" + uid + "/avatar/s/" + Settings.Uid);


	}

	public int RemoteId {
		get{ return mRemoteId; }
		set{ mRemoteId = value; }
	}

	/// <summary>
	/// Parsing only works while the chips text holds plain digits. Every setter in this class
	/// writes either ToString() or "0".
	/// </summary>
	public ulong Chips {
		get{ return ulong.Parse (txtChips.text); }
		set{ txtChips.text = value.ToString (); }
	}


	/// <summary>
	/// Sets mUid back to 0, so ShowSitButton and GotGift treat the seat as empty again.
	/// </summary>
	public void Leave ()
	{

		winAni.gameObject.SetActive (false);
		stopGiftCoroutine ();
		TimerStop ();

		mUid = 0;
		blocked = false;

		playingLayer.gameObject.SetActive (false);
		idleLayer.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	public bool VisitorMode {
		get{ return idleLayer.activeSelf; }
		// Only true has an effect. Assigning false leaves the layers as they are.
		set {

			if (value) {
				idleLayer.SetActive (true);
				playingLayer.SetActive (false);
				gameObject.SetActive (true);
			}

		}
	}



	void SitDown ()
	{
		if (OnSitDown != null)
			OnSitDown (mRemoteId);
		else
			Debug.LogWarningFormat ("OnSitdown {0:d}", mRemoteId);
	}


	/// <summary>
	/// Does nothing while a player occupies the seat (mUid &gt; 0).
	/// </summary>
	public void ShowSitButton ()
	{

		if (mUid > 0)
			return;

		gameObject.SetActive (true);

		playingLayer.SetActive (false);
		idleLayer.SetActive (true);

	}

	public void HideSitButton ()
	{

		if (mUid > 0)
			return;
		
		idleLayer.SetActive (false);
		playingLayer.SetActive (false);
		gameObject.SetActive (false);

	}

	#region buy_gift


	void onButtonGiftClicked ()
	{

		if (OnBuyGift != null)
			OnBuyGift (mRemoteId);
	}


	// action
	public void Win (ulong win_chips, ulong total)
	{
		TimerStop ();
		winAni.Play (true);
		txtChips.text = total.ToString ();
		// Unlike chips, the won amount is shown through Utils.GetFormattedNumber. LoadBet(0) then
		// hides the bet panel.
		ShowAction ("+ " + Utils.GetFormattedNumber (win_chips), timeout_for_win_action);

		LoadBet (0);

	}

	public void DidCheck ()
	{
		TimerStop ();

		ShowAction ("Check", timeout_for_label_action);

	}

	public void DidCall (ulong bet, ulong chips)
	{
		TimerStop ();
		ShowAction ("Call", timeout_for_label_action);

		LoadBet (bet);
		txtChips.text = chips.ToString ();

	}

	public void DidFold ()
	{

		TimerStop ();
		ShowAction ("Fold", timeout_for_label_action);


	}

	public void DidBet (ulong bet, ulong chips)
	{

		TimerStop ();
		ShowAction ("Bet", timeout_for_label_action);
		LoadBet (bet);
		txtChips.text = chips.ToString ();

	}


	public void DidRaise (ulong bet, ulong chips)
	{
		TimerStop ();
		ShowAction ("Raise", timeout_for_label_action);


		LoadBet (bet);
		txtChips.text = chips.ToString ();
	}

	public void DidAllIn (ulong bet)
	{
		
		TimerStop ();
		ShowAction ("All-In", timeout_for_label_action);

		LoadBet (bet);
		// The stack is shown as exactly zero after going all-in.
		txtChips.text = "0";
	}


	GameObject pnlAction;
	GameObject pnlBet;

	void LoadBet (ulong bet)
	{

		// A bet of zero hides the bet panel instead of showing "0".
		if (bet == 0) {
			pnlBet.SetActive (false);
		} else {
			pnlBet.SetActive (true);
			txtBet.text = Utils.GetFormattedNumber (bet);
		}
	}

	public void ShowAction (string s, int secs)
	{
		// Stops the previous label coroutine so its delayed hide cannot clear the new label early.
		if (actionCoroutine != null) {
			StopCoroutine (actionCoroutine);

		}
		actionCoroutine = loadAction (s, secs);
		StartCoroutine (actionCoroutine);
	}

	IEnumerator loadAction (string s, int secs)
	{
		
		txtAction.text = s;
		pnlAction.SetActive (true);


		yield return new WaitForSeconds (secs);

		// fold 는 그냥 켜놔서 다음 액션 만날때까지 보이게...
		if (s != "Fold" && s != "WFNH" && s != "All-In") {
			
			txtAction.text = string.Empty;
			pnlAction.SetActive (false);
		}

	}


	IEnumerator CountDown (int secs)
	{
		countDownImage.fillAmount = 1f;
		countDownImage.color = Color.green;
		countDownImage.gameObject.SetActive (true);



		float progress = 1.0f;
		isTween = true;
		// DOTween animates the local progress variable from 1 down to 0 over secs seconds. The
		// loop copies it into the fill amount once per frame.
		DOTween.To (() => progress, x => progress = x, 0.0f, secs);

		while (countDownImage.fillAmount > 0 && isTween) {

			countDownImage.fillAmount = progress;


			// The colour starts green, turns yellow while the fill is between 1/3 and 2/3, and
			// turns red below 1/3. For example, progress 0.5 is yellow and 0.2 is red.
			if ((countDownImage.fillAmount > (1f / 3f)) && (countDownImage.fillAmount < (2f / 3f))) {
				countDownImage.color = Color.yellow;
			}
			if (countDownImage.fillAmount < (1f / 3f)) {
				countDownImage.color = Color.red;
			}
			yield return 0;
		}

		countDownImage.gameObject.SetActive (false);
		isTween = false;
		progress = 0.0f;

	}

	public void ResetForNewRound ()
	{

		// Only occupied seats clear their bet display.
		if (mUid == 0)
			return;

		LoadBet (0);
	}


	public string NickName {
		get{ return txtName.text; }
	}

	public uint Uid {
		get{ return mUid; }
	}

	public void DidTextChat (string s)
	{
		

		chatBubble.Show (s);


	}


	void OnAvatarImageClicked (BaseEventData eventData)
	{
		if (OnSeatInfo != null)
			OnSeatInfo (mRemoteId);
		else
			Debug.LogWarning ("OnSeatInfo");
	}


	public void GotGift (GameObject gift)
	{

		// A gift sent to an empty seat is destroyed immediately.
		if (mUid == 0) {
			Destroy (gift);
			return;
		}



		// Any gift already on the seat is destroyed before the new one takes its place.
		stopGiftCoroutine ();
		startGiftCoroutine (gift);
	}

	void stopGiftCoroutine ()
	{
		if (giftCoroutine != null) {
			if (null != giftObj) {
				Destroy (giftObj);
			}

			StopCoroutine (giftCoroutine);

		}
	}

	void startGiftCoroutine (GameObject obj)
	{
		giftCoroutine = _showGift (obj);
		StartCoroutine (giftCoroutine);
	}

	/// <summary>
	/// Keeps the gift in giftObj so stopGiftCoroutine can destroy it early. Otherwise it is
	/// destroyed after 15 seconds.
	/// </summary>
	IEnumerator _showGift (GameObject gift)
	{
		giftObj = gift;

		yield return new WaitForSeconds (15);
		Destroy (giftObj);
	}

	#endregion


	#region 동시에 딜을 받을때 카드보여주기 
	public void DarkAllCards ()
	{
		// half dark
		card1.BeHalfDark ();
		card2.BeHalfDark ();
	}


	public void NormalAllCards ()
	{
		card1.BeNormal ();
		card2.BeNormal ();
	}

	/// <summary>
	/// Un-dims whichever card matches id. If neither card matches, nothing changes.
	/// </summary>
	public void NormalCardById (int id)
	{

		if (card1.Id == id) {
			card1.BeNormal ();
		} else if (card2.Id == id) {
			card2.BeNormal ();
		}

	}
	#endregion
}

/*
 * Shows a player's seat details and turns button presses into callbacks that carry the seat id the
 * dialog was opened for. Open stores the seat id and name and raises onLoad. LoadProfile later
 * fills the like and dislike counts and the avatar. Close resets the seat id to 0 and hides the
 * dialog. In offline mode the like and dislike buttons update the counters directly; online they
 * raise OnLike or OnDislike, and the counters change only when OnLikeSucceed or OnDislikeSucceed
 * is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SeatInfoDialogView : MonoBehaviour {
    public delegate void OnSeatIdHook(int seatid);
    public OnSeatIdHook OnLike;
    public OnSeatIdHook OnAbuse;
    public OnSeatIdHook OnDislike;
    public OnSeatIdHook OnBlock;
    public OnSeatIdHook OnAddFriend;
    public OnSeatIdHook onLoad;
    public OnSeatIdHook onGiftStore;
    public OnSeatIdHook onSendChips;

    private Button btnClose, btnSendChips, btnAddFriend, btnBuyGift;
    private Button btnLike, btnDislike, btnAbuse, btnBlock;
    private Text txtLike, txtDislike, txtName;
    private WebImage imgAvatar;
    /// <summary>
    /// 0 while the dialog is closed, since Close resets it; callbacks fired after Close would
    /// receive 0.
    /// </summary>
    private int seatid = 0;

    private void Awake() {
        btnClose = transform.Find("Close Button").GetComponent<Button>();
        btnClose.onClick.AddListener(Close);

        btnSendChips = transform.Find("grid/SendChips Button").GetComponent<Button>();
        btnSendChips.onClick.AddListener(OnSendChipsClicked);
        btnBuyGift = transform.Find("grid/BuyGift Button").GetComponent<Button>();
        btnBuyGift.onClick.AddListener(OnBuyGiftClicked);
        btnAddFriend = transform.Find("grid/AddFriend Button").GetComponent<Button>();
        btnAddFriend.onClick.AddListener(OnAddFriendClicked);

        btnLike = transform.Find("like/Like Button").GetComponent<Button>();
        btnLike.onClick.AddListener(onButtonLikeClicked);
        txtLike = transform.Find("like/Like Text").GetComponent<Text>();

        btnDislike = transform.Find("dislike/Dislike Button").GetComponent<Button>();
        btnDislike.onClick.AddListener(onButtonDislikeClicked);
        txtDislike = transform.Find("dislike/Dislike Text").GetComponent<Text>();

        txtName = transform.Find("head/Name Text").GetComponent<Text>();

        btnBlock = transform.Find("Block Button").GetComponent<Button>();
        btnBlock.onClick.AddListener(onButtonBlockClicked);

        btnAbuse = transform.Find("head/Abuse Button").GetComponent<Button>();
        btnAbuse.onClick.AddListener(onButtonAbuseClicked);

        imgAvatar = transform.Find("head").GetComponent<WebImage>();
    }

    private void Start() {
    }

    private void Update() {
    }

    private void OnSendChipsClicked() {
        // The callback runs before Close, because Close sets seatid to 0.
        if (onSendChips != null) onSendChips(seatid);
        Close();
    }

    private void OnBuyGiftClicked() {
        if (onGiftStore != null) onGiftStore(seatid);
        Close();
    }

    private void OnAddFriendClicked() {
        // Unlike send chips and buy gift, add friend leaves the dialog open.
        if (OnAddFriend != null) OnAddFriend(seatid);
        else Debug.LogWarning("OnAddFriend");
    }

    private void onButtonLikeClicked() {
        // Offline, the counter goes up at once without raising OnLike.
        if (Settings.OFFLINE_MODE) {
            OnLikeSucceed(); return;
        }
        if (OnLike != null) OnLike(seatid);
        else Debug.LogWarning("OnLike");
    }

    private void onButtonDislikeClicked() {
        if (Settings.OFFLINE_MODE) {
            OnDislikeSucceed(); return;
        }
        if (OnDislike != null) OnDislike(seatid);
        else Debug.LogWarning("OnDislike");
    }

    private void onButtonAbuseClicked() {
        if (OnAbuse != null) OnAbuse(seatid);
        else Debug.LogWarning("OnAbuse");
    }

    private void onButtonBlockClicked() {
        if (OnBlock != null) OnBlock(seatid);
        else Debug.LogWarning("OnBlock");
    }

    public void Open(int sid, string name) {
        // onLoad receives sid before the field is assigned and before the dialog is activated.
        if (onLoad != null) onLoad(sid);
        gameObject.SetActive(true);
        seatid = sid;
        txtName.text = name;
    }

    public void LoadProfile(uint uid, string name, uint like, uint dislike) {
        Like = like;
        Dislike = dislike;

        // The avatar URL combines the viewed player's uid with the local Settings.Uid.
        imgAvatar.Load(Settings.API_URL + "/profiles/" + uid + "/avatar/m/" + Settings.Uid);
    }

    private uint Like {
        set { txtLike.text = value.ToString(); }
    }

    private uint Dislike {
        set { txtDislike.text = value.ToString(); }
    }

    public void Close() {
        seatid = 0;
        gameObject.SetActive(false);
    }

    public void OnLikeSucceed() {
        // Adds one to the shown count by parsing the label, so "12" becomes "13". The label must
        // hold an integer, as written by the Like setter, or int.Parse throws.
        int like = int.Parse(txtLike.text);
        ++like;
        txtLike.text = like.ToString();
    }

    public void OnDislikeSucceed() {
        // Works the same way as OnLikeSucceed, on the dislike label written by the Dislike setter.
        int dislike = int.Parse(txtDislike.text);
        ++dislike;
        txtDislike.text = dislike.ToString();
    }
}

/*
 * Drives the profile dialog, which edits the nickname and status and replaces the avatar. Edits
 * reach the owner only through two delegates: onSave receives the name and status whenever the
 * dialog closes, and onUploadAvatar receives the PNG bytes of a picked image. The image picker
 * event is only subscribed while the dialog is enabled, so a pick made while it is hidden is not
 * handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileDialogView : MonoBehaviour {

  public delegate void SaveHandler(string name, string status);
  public SaveHandler onSave;

  public delegate void UploadAvatarHandler(byte[] data);
  public UploadAvatarHandler onUploadAvatar;

  private Button btnClose;

  private Button btnPremiumAvatar;
  private PremiumAvatarDialogView dlgPremiumAvatar;
  /// <summary>
  /// slide and status are set from the Inspector; both are played each time the dialog opens.
  /// </summary>
  public animationController slide;
  public animationController status;
  public InputField nameInput;
  public InputField statusInput;
  private Image imgAvatar;

  private Button btnPickPhoto;

  private void Awake() {
    btnClose = transform.Find("Close Button").GetComponent<Button>();
    btnClose.onClick.AddListener(Close);

    btnPremiumAvatar = transform.Find("bg/Premium Avatar Button").GetComponent<Button>();
    btnPremiumAvatar.onClick.AddListener(openPremiumAvatarDialog);

    dlgPremiumAvatar = transform.Find("PremiumAvatar Dialog").GetComponent<PremiumAvatarDialogView>();
    dlgPremiumAvatar.Close();

    btnPickPhoto = transform.Find("bg/PickPhoto Button").GetComponent<Button>();
    btnPickPhoto.onClick.AddListener(pickUpPhoto);

    imgAvatar = transform.Find("bg/headBg/head/Avatar Image").GetComponent<Image>();
    nameInput = transform.Find("bg/Name InputField").GetComponent<InputField>();
    statusInput = transform.Find("bg/status/Status InputField").GetComponent<InputField>();
  }

  /// <summary>
  /// Start runs only on first enabling, so the fields are filled from Settings once; later calls to
  /// Open keep whatever the fields hold.
  /// </summary>
  private void Start() {
    nameInput.text = Settings.NickName;
    statusInput.text = Settings.Status;
  }

  private void Update() {
  }

  private void OnEnable() {
    PIETools.OnImagePicked += ImagePicked;
  }

  private void OnDisable() {
    PIETools.OnImagePicked -= ImagePicked;
  }

  private void pickUpPhoto() {
    PIETools.ImagePick();
  }

  private void ImagePicked(Texture2D texture, string filename) {
    // The sprite covers the whole texture with its pivot at the bottom-left corner, and is shown
    // at once before the upload is handed on.
    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
    imgAvatar.overrideSprite = sprite;
    uploadAvatar(texture.EncodeToPNG());
  }

  private void openPremiumAvatarDialog() {
    dlgPremiumAvatar.Open();
  }

  public void Open() {
    gameObject.SetActive(true);
    loadData();
    PlaySlideAni();
  }

  /// <summary>
  /// Every close, including the close button, passes the current field texts to onSave.
  /// </summary>
  public void Close() {
    updateProfile(nameInput.text, statusInput.text);
    gameObject.SetActive(false);
  }

  public void PlaySlideAni() {
    slide.Play(true);
    status.Play(true);
  }


  private void loadData() {
    if (!Settings.OFFLINE_MODE) {
      // Offline no server avatar is loaded, so the image stays as it is.
      imgAvatar.GetComponent<WebImage>().Load(Settings.API_URL + "/profiles/" + Settings.Uid +
          "/avatar/l/" + Settings.Uid);
    }
  }

  private void uploadAvatar(byte[] data) {
    if (onUploadAvatar != null) {
      onUploadAvatar(data);
    }else {
      // With no upload handler the bytes are dropped and only their length is logged.
      Debug.LogWarningFormat("TODO: uploadAvatar {0:d}", data.Length);
    }
  }

  private void saveData(string data) {
    Debug.LogWarning("TODO: saveData");
  }

  private void updateProfile(string name, string status) {
    if (onSave != null) {
      onSave(name, status);
    }
  }
}

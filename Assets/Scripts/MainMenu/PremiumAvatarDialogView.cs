/*
 * Shows or hides a premium avatar dialog by toggling its own GameObject; its close button calls
 * Close.
 */
using UnityEngine;
using UnityEngine.UI;


public class PremiumAvatarDialogView : MonoBehaviour {

  private Button btnClose;

  private void Awake() {
    btnClose = transform.Find("bg/Close Button").GetComponent<Button>();
    btnClose.onClick.AddListener(Close);
  }

  private void Start() {
  }


  private void Update() {
  }


  public void Open() {
    gameObject.SetActive(true);
  }

  public void Close() {
    gameObject.SetActive(false);
  }

}

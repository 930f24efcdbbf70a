/*
 * Shows and hides the inbox dialog by switching its GameObject on and off; the child named Close
 * Button hides it.
 */
using UnityEngine;
using UnityEngine.UI;


public class InboxDialogView : MonoBehaviour {

  private Button btnClose;

  private void Awake() {
    btnClose = transform.Find("Close Button").GetComponent<Button>();
    btnClose.onClick.AddListener(Close);
  }

  public void Open() {
    gameObject.SetActive(true);
  }

  public void Close() {
    gameObject.SetActive(false);
  }
}

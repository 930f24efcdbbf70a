/*
 * Shows and hides a dialog whose close and buy buttons are found by child name in Awake. Buying
 * closes the dialog before invoking OnBuyHook. Closing raises OnCloseHandler only when the dialog
 * was active, so closing it twice raises the event once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NoEnoughChipsDialogView : MonoBehaviour {
    public delegate void BuyHandler();
    public BuyHandler OnBuyHook;
    public event System.Action OnCloseHandler;

    private Button btnClose;
    private Button btnBuy;

    private void Awake() {
        btnClose = transform.Find("Close Button").GetComponent<Button>();
        btnClose.onClick.AddListener(Close);

        btnBuy = transform.Find("Buy Button").GetComponent<Button>();
        btnBuy.onClick.AddListener(onButtonBuyClicked);
    }

    private void Start() {
    }

    private void Update() {
    }

    private void onButtonBuyClicked() {
        Close();
        if (OnBuyHook != null) OnBuyHook();
    }

    public void Open() {
        gameObject.SetActive(true);
    }

    public void Close() {
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
            if (OnCloseHandler != null) {
                OnCloseHandler();
            }
        }
    }
}

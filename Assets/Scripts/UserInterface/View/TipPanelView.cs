/*
 * Shows a message on this panel and hides it again after a set number of seconds. Show calls Close
 * first, then starts the timing coroutine, which Close can stop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Solvirex.Dalrarix;
using DG.Tweening;

public class TipPanelView : MonoBehaviour {
    Text txtMessage;
    IEnumerator show_coroutine;

    // Use this for initialization
    void Awake() {
        txtMessage = transform.Find("Message Text").GetComponent<Text>();
    }

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void Show(string s, int secs) {
        // Stops any earlier timer so it cannot hide this new message early.
        Close();
        gameObject.SetActive(true);
        show_coroutine = _show(s, secs);
        StartCoroutine(show_coroutine);
    }

    public void Close() {
        if (gameObject.activeSelf) {
            txtMessage.text = string.Empty;
            if (show_coroutine != null) {
                StopCoroutine(show_coroutine);
            }
            gameObject.SetActive(false);
        }
    }

    IEnumerator _show(string s, int secs) {
        txtMessage.text = s;
        // With zero or negative seconds, the message stays until Close is called.
        if (secs > 0) {
            yield return new WaitForSeconds(secs);
            Close();
        }
    }
}

/*
 * Slides an in-game menu panel up and down and turns its buttons into events. Each button first
 * starts the closing slide and then raises its event if anyone has subscribed; Resume only closes
 * the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class MenuView : MonoBehaviour
{
    public float aniTime = 0.5f;

    Button btnResume;
    Button btnLeaveGame;
    Button btnStandUp;
    Button btnSitOut;
    Button btnHandHistory;
    Button btnSettings;

    public event Action OnStandUp;
    public event Action OnSettings;
    public event Action OnHandHistory;
    public event Action OnLeave;
    void Awake()
    {
        btnResume = transform.FindChild("Resume Button").GetComponent<Button>();
        btnResume.onClick.AddListener(Resume);
        btnLeaveGame = transform.FindChild("Leave Game Button").GetComponent<Button>();
        btnLeaveGame.onClick.AddListener(Leave);
        btnStandUp = transform.FindChild("Stand Up Button").GetComponent<Button>();
        btnStandUp.onClick.AddListener(standUp);
        btnSettings = transform.FindChild("Settings Button").GetComponent<Button>();
        btnSettings.onClick.AddListener(settings);
        btnHandHistory = transform.FindChild("Hand History Button").GetComponent<Button>();
        btnHandHistory.onClick.AddListener(hand_history);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void standUp()
    {
        this.Close();
        if (OnStandUp != null)
        {
            OnStandUp();
        }
    }

    void Leave()
    {
        this.Close();
        if (OnLeave != null)
        {
            OnLeave();
        }
    }

    void Resume()
    {
        this.Close();
    }

    void settings()
    {
        this.Close();
        if (OnSettings != null)
        {
            OnSettings();
        }
    }

    void hand_history()
    {
        this.Close();
        if (OnHandHistory != null)
        {
            OnHandHistory();
        }
    }

    public void Close()
    {
        StartCoroutine(closeAni());
    }

    /// <summary>
    /// Open does not activate the GameObject, and Unity runs coroutines only on active objects, so
    /// the caller must activate it first.
    /// </summary>
    public void Open()
    {
        StartCoroutine(openAni());
    }

    /// <summary>
    /// DOTween moves the local posY toward 760 over aniTime seconds. The loop copies posY into
    /// anchoredPosition each frame until it reaches 760, then deactivates the panel; if posY starts
    /// at or above 760, the panel is deactivated at once.
    /// </summary>
    IEnumerator closeAni()
    {
        RectTransform trans = gameObject.GetComponent<RectTransform>();
        Vector3 pos = trans.anchoredPosition;
        float posY = pos.y;
        DG.Tweening.DOTween.To(() => posY, x => posY = x, 760, aniTime);
        while (posY < 760)
        {
            pos.y = posY;
            trans.anchoredPosition = pos;
            yield return 0;
        }
        gameObject.SetActive(false);
    }

    IEnumerator openAni()
    {
        RectTransform trans = gameObject.GetComponent<RectTransform>();
        Vector3 pos = trans.anchoredPosition;
        float posY = pos.y;
        // Uses the same scheme toward 0, and once the tween reaches 0 the loop exits and the final
        // value is written so the panel rests exactly at 0.
        DG.Tweening.DOTween.To(() => posY, x => posY = x, 0, aniTime);
        while (posY > 0)
        {
            pos.y = posY;
            trans.anchoredPosition = pos;
            yield return 0;
        }
        pos.y = posY;
        trans.anchoredPosition = pos;
    }
}

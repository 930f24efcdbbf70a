/*
 * Settings dialog whose toggles write straight into the static Settings values. The toggles are
 * assigned from outside the class. Awake wires the close button and Start adds the toggle
 * listeners. Open activates the object and copies the current Settings into the toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SettingsDialogView : MonoBehaviour
{
    Button btnClose;
    public Toggle tglSound;
    public Toggle tglMusic;
    public Toggle tglTraditionBetting;
    public Toggle tglModernBetting;


    void Awake()
    {

        btnClose = transform.Find("Close Button").GetComponent<Button>();

        btnClose.onClick.AddListener(Close);
    }

    // Use this for initialization
    void Start()
    {
        tglMusic.onValueChanged.AddListener(toggleMusic);
        tglSound.onValueChanged.AddListener(toggleSound);

        tglTraditionBetting.onValueChanged.AddListener(toggleBettingsStyleTradition);
        tglModernBetting.onValueChanged.AddListener(toggleBettingsStyleModern);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void loadSettings()
    {
        tglSound.isOn = Settings.SoundEnabled;
        tglMusic.isOn = Settings.MusicEnabled;
        tglModernBetting.isOn = Settings.BettingsStyleModernEnabled;
        // The two betting toggles receive opposite values of one flag. Once the listeners exist,
        // any isOn change fires onValueChanged, and the handler writes an equal value back to
        // Settings.
        tglTraditionBetting.isOn = !Settings.BettingsStyleModernEnabled;
    }

    void toggleSound(bool isEnable)
    {
        Settings.SoundEnabled = isEnable;
    }

    void toggleMusic(bool isEnable)
    {
        Settings.MusicEnabled = isEnable;
    }

    void toggleBettingsStyleModern(bool ismodern)
    {
        Settings.BettingsStyleModernEnabled = ismodern;
    }

    /// <summary>
    /// Both betting toggles drive the same flag. Turning tradition on clears the modern flag, and
    /// turning it off sets it, so the last toggle event decides the value.
    /// </summary>
    void toggleBettingsStyleTradition(bool isTradition)
    {
        Settings.BettingsStyleModernEnabled = !isTradition;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        loadSettings();

    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

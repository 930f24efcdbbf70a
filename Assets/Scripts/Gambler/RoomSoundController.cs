/*
 * Plays game sound effects and background music through two AudioSource components on the same
 * object. Each action picks a random clip from its array and plays it on the effect source, which
 * replaces any effect still playing. Effects and music are skipped when the matching Settings flag
 * is off.
 */
using UnityEngine;

public class RoomSoundController : MonoBehaviour {
    public AudioClip[] sndCheck, sndCall, sndBet, sndRaise, sndSmallBlind, sndBigBlind, sndFold, sndAllIn;
    public AudioClip sndWinner;
    public AudioClip sndBing;
    public AudioClip bgm;
    public AudioClip[] sndDealCard;

    private AudioSource effect, music;

    private void Awake() {
        // Needs at least two AudioSource components, taken in component order: the first plays
        // effects and the second plays music.
        effect = GetComponents<AudioSource>()[0];
        music = GetComponents<AudioSource>()[1];
    }
    private void Start() {
    }

    private void Update() {
    }

    private void play(AudioClip clip) {
        if (!Settings.SoundEnabled) return;
        effect.clip = clip;
        effect.Play();
    }

    public void PlayCardDeal() {
        // The int overload of Random.Range excludes its max, so every clip in the array can be
        // picked; an empty array gives an index out of range.
        play(sndDealCard[Random.Range(0, sndDealCard.Length)]);
    }

    public void PlayCheck() {
        play(sndCheck[Random.Range(0, sndCheck.Length)]);
    }

    public void PlayCall() {
        play(sndCall[Random.Range(0, sndCall.Length)]);
    }

    public void PlayBet() {
        play(sndBet[Random.Range(0, sndBet.Length)]);
    }

    public void PlayRaise() {
        play(sndRaise[Random.Range(0, sndRaise.Length)]);
    }

    public void PlayFold() {
        play(sndFold[Random.Range(0, sndFold.Length)]);
    }

    public void PlaySmallBlind() {
        play(sndSmallBlind[Random.Range(0, sndSmallBlind.Length)]);
    }

    public void PlayBigBlind() {
        play(sndBigBlind[Random.Range(0, sndBigBlind.Length)]);
    }

    public void PlayWin() {
        play(sndWinner);
    }

    public void PlayBing() {
        play(sndBing);
    }

    public void PlayBGM() {
        // Unlike the effect source, the music source is set to loop, so the background music
        // repeats until stopped.
        if (!Settings.MusicEnabled) return;
        music.clip = bgm;
        music.loop = true;
        music.Play();
    }
    public void PlayAllIn() {
        play(sndAllIn[Random.Range(0, sndAllIn.Length)]);
    }
}

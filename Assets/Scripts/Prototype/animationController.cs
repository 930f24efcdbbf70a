/*
 * Plays a sprite sequence on this object's Image by swapping frames in a coroutine. With
 * isLoopByNum set, it plays whole cycles with a loopWaitTime pause after each one and can hide the
 * image during the pause. A negative loopNum loops forever. Without isLoopByNum, it cycles frames
 * until playTimeTotal seconds have passed. At the end the image and the object stay shown or are
 * hidden according to isCloseOnEnd. Start plays once with hiding.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Timers;
public class animationController : MonoBehaviour
{
    public Sprite[] texs;

    public bool isLoopByNum;

    public float playTimeOnce;
    public float playTimeTotal;
    public int loopNum;
    public float loopWaitTime;
    public bool  isCloseInLoopWait;

    // Use this for initialization
    void Start()
    {
        Play(true);
    }

    public void Play(bool isCloseOnEnd)
    {
        gameObject.SetActive(true);
        StartCoroutine(PlayAni(isCloseOnEnd));
    }

    IEnumerator PlayAni(bool isCloseOnEnd)
    {
        float firstTime = Time.time;
        float curTime = firstTime;
        // Each frame gets an equal share of playTimeOnce; for example, 1 second over 4 sprites
        // gives 0.25 seconds per frame. texs must not be empty, because texs[0] below throws
        // otherwise.
        float oneSpriteTime = playTimeOnce / texs.Length;
        Image curImage = GetComponent<Image>();
        curImage.sprite = texs[0];
        GetComponent<Image>().enabled = true;
        int i = 0;
        if (isLoopByNum)
        {
            int curLoopTimes = 0;
            // With loopNum 2, two full cycles run, each followed by the pause, and the loop exits
            // when the count reaches 2.
            while (curLoopTimes < loopNum || loopNum<0)
            {
                if (Time.time > curTime + oneSpriteTime)
                {
                    // Shows the image again at the start of a cycle after it was hidden during the
                    // pause.
                    if( i == 0 && isCloseInLoopWait)
                    {
                        curImage.enabled = true;
                    }
                    curImage.sprite = texs[i];
                    curImage.SetNativeSize();
                    i = i + 1 >= texs.Length ? 0 : i + 1;
                    // i wraps back to 0 only after the last sprite has been shown, so this marks
                    // the end of one full cycle.
                    if( i == 0)
                    {
                        curLoopTimes++;
                        if( curLoopTimes > loopNum && loopNum >=0)
                        {
                            break;
                        }
                        float LoopTime = Time.time;
                        if(isCloseInLoopWait)
                        {
                            curImage.enabled = false;
                        }
                        // The pause runs inside the same coroutine, so no frame changes until it
                        // ends.
                        while (Time.time <= LoopTime + loopWaitTime)
                        {
                            yield return 0;
                        }
                    }
                    curTime = Time.time;
                }
                yield return 0;
            }
        }
        else
        {
            while (Time.time <= firstTime + playTimeTotal)
            {
                if (Time.time > curTime + oneSpriteTime)
                {
                    curImage.sprite = texs[i];
                    curImage.SetNativeSize();
                    i = i + 1 >= texs.Length ? 0 : i + 1;
                    curTime = Time.time;
                }
                yield return 0;
            }
        }
        GetComponent<Image>().enabled = !isCloseOnEnd;
        gameObject.SetActive(!isCloseOnEnd);
    }
    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Fills one hand-history row with the current local time and the cards, winner and bank text, and
 * alternates its background using a counter shared by all rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HandHistoryItem : MonoBehaviour {

    /// <summary>
    /// Static, so the striping continues across every row initialised: an even count shows bg2, an
    /// odd count shows bg1.
    /// </summary>
    static int index = 0;

    public Text hand;
    public Text cards;
    public Text winner;
    public Text bank;

    public Image bg1;
    public Image bg2;

    public void Init(string cards, string winner, ulong bank)
    {
        this.hand.text = DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString("00");
        this.cards.text = cards;
        this.winner.text = winner;
        this.bank.text = bank.ToString();
        if (index % 2 == 0)
        {
            bg1.gameObject.SetActive(false);
            bg2.gameObject.SetActive(true);
        }
        else
        {
            bg1.gameObject.SetActive(true);
            bg2.gameObject.SetActive(false);
        }
        index++;
    }
}

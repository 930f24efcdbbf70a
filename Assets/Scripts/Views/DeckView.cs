/*
 * Manages the five board cards, found by name in Start and hidden at once. The flop clears the
 * board and then shows the first three cards. Turn and river each fill one more position, and
 * cards can also be shown by position 1 to 5. Dimming applies to all five cards, and NormalById
 * restores the first card whose Id matches.
 */
using UnityEngine;

public class DeckView : MonoBehaviour {

	private CardView card1;
	private CardView card2;
	private CardView card3;
	private CardView card4;
	private CardView card5;

	void Start () {
		card1 = transform.FindChild ("card1").GetComponent<CardView> ();
		card2 = transform.FindChild ("card2").GetComponent<CardView> ();
		card3 = transform.FindChild ("card3").GetComponent<CardView> ();
		card4 = transform.FindChild ("card4").GetComponent<CardView> ();
		card5 = transform.FindChild ("card5").GetComponent<CardView> ();
		Clear ();
	}

	void Update () {
	
	}

	/// <summary>
	/// Clearing first removes the previous hand's turn and river cards before the new flop appears.
	/// </summary>
	public void FlopWithCards(int id1, int id2, int id3) {
		Clear ();
		card1.Show (id1);
		card2.Show (id2);
		card3.Show (id3);
	}

	public void TurnWithCard(int id) {
		card4.Show (id);
	}

	public void RiverWithCard(int id) {
		card5.Show (id);
	}

	public void Clear() {
		card1.Hide ();
		card2.Hide ();
		card3.Hide ();
		card4.Hide ();
		card5.Hide ();
	}

	public void HalfDarkAll() {
		card1.BeHalfDark ();
		card2.BeHalfDark ();
		card3.BeHalfDark ();
		card4.BeHalfDark ();
		card5.BeHalfDark ();
	}

	public void NormalAll() {
		card1.BeNormal ();
		card2.BeNormal ();
		card3.BeNormal ();
		card4.BeNormal ();
		card5.BeNormal ();
	}

	/// <summary>
	/// Checks positions in order and restores only the first match. An id that is not on the board
	/// changes nothing.
	/// </summary>
	public void NormalById(int id) {
		if (card1.Id == id) {
			card1.BeNormal ();
		} else if (card2.Id == id) {
			card2.BeNormal ();
		} else if (card3.Id == id) {
			card3.BeNormal ();
		} else if (card4.Id == id) {
			card4.BeNormal ();
		} else if (card5.Id == id) {
			card5.BeNormal ();
		}
	}

	/// <summary>
	/// id is the position from 1 to 5, and cardId is the card face. Other positions are ignored.
	/// </summary>
	public void ShowCardWithIdAndCardId(int id, int cardId) {
		switch (id) {
		case 1:
			card1.Show(cardId);
			break;
		case 2:
			card2.Show(cardId);
			break;
		case 3:
			card3.Show(cardId);
			break;
		case 4:
			card4.Show(cardId);
			break;
		case 5:
			card5.Show(cardId);
			break;
		}
	}
}

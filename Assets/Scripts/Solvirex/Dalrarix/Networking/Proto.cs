/*
 * Integer codes for poker hand ranks, rising from 0 (invalid) through 10 (royal flush), plus a
 * lookup that turns a code into a display name.
 */
using UnityEngine;

namespace Solvirex.Dalrarix.Networking
{
	public class Proto
	{
		/// <summary>
		/// Codes grow with hand strength, so comparing two codes with plain integer comparison
		/// ranks the hands.
		/// </summary>
		public const int htInvalid = 0;
		public const int htHighCard = 1;
		public const int htPair = 2;
		public const int htTwoPair = 3;
		public const int htThreeOfAKind = 4;
		public const int htStraight = 5;
		public const int htFlush = 6;
		public const int htFullHouse = 7;
		public const int htFourOfAKind = 8;
		public const int htStraightFlush = 9;
		public const int htRoyalFlush = 10;

		/// <summary>
		/// Maps a hand code to its display name. Any code outside 1 to 10, such as 0, -1 or 11,
		/// falls to the default and yields "Invalid".
		/// </summary>
		public static string GetHandTypeName(int id)
		{
			string name = "Invalid";
			switch (id)
			{
				case htHighCard:
					name = "High Card";
					break;
				case htPair:
					name = "Pair";
					break;
				case htTwoPair:
					name = "Two Pair";
					break;
				case htThreeOfAKind:
					name = "Three Of A Kind";
					break;
				case htStraight:
					name = "Straight";
					break;
				case htFlush:
					name = "Flush";
					break;
				case htFullHouse:
					name = "Full House";
					break;
				case htFourOfAKind:
					name = "Four Of A Kind";
					break;
				case htStraightFlush:
					name = "Striaght Flush";
					break;
				case htRoyalFlush:
					name = "Royal Flush";
					break;
				default:
					name = "Invalid";
					break;
			}

			return name;
		}
	}
}

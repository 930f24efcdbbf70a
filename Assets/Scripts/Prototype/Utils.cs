/*
 * Holds a static helper that shortens large counts with K, M or B suffixes.
 */
using UnityEngine;

using System;

public class Utils
{
    public Utils()
    {
    }

    /// <summary>
    /// K: thousands, M: millions, B: billions
    /// </summary>
    public static string GetFormattedNumber(UInt64 n)
    {
        if (n < 1000)
        {
            return n.ToString();
        }

        UInt64 aNum = n / 1000UL;

        if (aNum < 1000)
        {
            // The value is cut down, not rounded, to one decimal. For 1234, 1234/100 is 12 and
            // 12/10.0 is 1.2, which prints as "1.2K".
            return String.Format("{0:##.#}K", n / 100UL / 10.0);
        }

        aNum = aNum / 1000UL;

        if (aNum < 1000)
        {
            return String.Format("{0:##.#}M", n / 100000UL / 10.0);
        }

        aNum = aNum / 1000UL;

        if (aNum < 1000)
        {
            return String.Format("{0:##.#}B", n / 100000000UL / 10.0);
        }

        // Values of a thousand billion and above fall back to plain digits.
        return n.ToString();
    }
}

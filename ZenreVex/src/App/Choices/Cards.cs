/*
 * Converts integer card ids 0–51 into two-character names, a rank letter followed by a suit
 * letter, either one at a time or joined into a single string. It also compares hand strings so
 * that two cards in swapped order count as the same hand. Within each suit, ids run through the
 * ranks: id % 13 picks the rank and id / 13 picks the suit.
 */
using System;

namespace App.Choices;

/// <summary>
/// cardsIds to cards with given offset between row/suits
/// </summary>
public class Cards
{
    /// <summary>
    /// Suit order by id block: ids 0–12 are "s", 13–25 "h", 26–38 "c" and 39–51 "d".
    /// </summary>
    private static readonly string[] DefaultSuitFormat = { "s", "h", "c", "d" };
    /// <summary>
    /// Rank index 0 is the ace. For example, id 22 gives 22 % 13 = 9 → "T" and 22 / 13 = 1 → "h",
    /// so the name is "Th".
    /// </summary>
    private static readonly string[] CardNumberToTextFormat = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "T", "J", "Q", "K" };

    public static string CardName(int id)
    {
        // The 0–51 range check keeps both array indexes in bounds, since 51 / 13 = 3 is the last
        // suit.
        if (id >= 52 || id < 0) throw new InvalidOperationException("Can't parse card from id = " + id);

        var index = id % 13;
        var suit = id / 13;

        return CardNumberToTextFormat[index] + DefaultSuitFormat[suit];
    }
        
    /// <summary>
    /// Uses the same mapping as CardName, but an out-of-range id returns false with a null name
    /// instead of throwing.
    /// </summary>
    public static bool TryGetCardName(int id, out string? card)
    {
        if (id >= 52 || id < 0)
        {
            card = null;
            return false;
        }
        else
        {
            var index = id % 13;
            var suit = id / 13;

            card = CardNumberToTextFormat[index] + DefaultSuitFormat[suit];
            return true;
        }
    }

    /// <summary>
    /// Stops at the first invalid id and returns false with null, dropping any names already
    /// joined. An empty array returns true with a null result, because nothing is ever appended.
    /// </summary>
    public static bool TryGetCardsName(out string? res, params int[] cardsIds)
    {
        if (cardsIds == null) throw new ArgumentNullException(nameof(cardsIds));

        string? res2 = null;
        foreach (var id in cardsIds)
        {
            if (TryGetCardName(id, out var res3))
            {
                // Appending to a null string treats the null as empty, so the first name becomes
                // the whole string.
                res2 += res3;
            }
            else
            {
                res = null;
                return false;
            }
        }
        res = res2;
        return true;
    }

    /// <summary>
    /// CardName throws on the first invalid id. An empty array returns null, because the loop never
    /// assigns res.
    /// </summary>
    public static string GetCardsName(params int[] cardsIds)
    {
        if (cardsIds == null) throw new ArgumentNullException(nameof(cardsIds));

        string? res = null;
        foreach (var id in cardsIds)
        {
            res += CardName(id);
        }
        return res!;
    }

    /// <summary>
    /// A value of 14 is a high ace. Other values are 1-based rank numbers: 1 gives "A", 10 gives
    /// index 9 → "T", and 13 gives "K".
    /// </summary>
    public static string GetRankName(int val)
    {
        if (val == 14) return "A";
        return CardNumberToTextFormat[val-1];
    }

    /// <param name="str2">example "AsAh"</param>
    public static bool AreEquivalentHands(string? str1, string? str2)
    {
        if (str1 == str2) return true;
        if (str1 == null || str2 == null) return false;

        // A two-character string is a single card. Identical singles already returned true above,
        // so any remaining pair of singles is unequal.
        if (str1.Length == 2) return false;

        var l1 = str1.Length;
        var l2 = str2.Length;

        if (l1 != l2) return false;

        if (l1 == 4)
        {
            // Two-card hands match when each string's first card is the other's second card. For
            // example, "AsAh" matches "AhAs".
            return str1.Substring(0, 2) == str2.Substring(2, 2) && str2.Substring(0, 2) == str1.Substring(2, 2);
        }

        // Equal lengths other than 2 and 4 are not handled and throw.
        throw new NotImplementedException("Failed to compare cards for omaha");
    }
}

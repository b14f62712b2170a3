/*
 * Turns the text of a package cell into a Positions flag set and reports whether any flag was set.
 * The keywords total or any, in any case, give every position, and the exact texts Blinds, EP and
 * UTG,MP map to fixed groups. Any other text is matched against the enum names, which are peeled
 * off the text one by one and OR-ed into the result.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class PackageCellDataReader
    {
        public static bool TryReadPositions(string text, out Positions pos)
        {
            // Clearing first means a failed parse still hands back zero.
            pos = 0;

            if (string.IsNullOrWhiteSpace(text))
                return false;

            text = text.RemoveSpaces();
            text = text.Trim();
            if (text.ToLower() == "total" || text.ToLower() == "any")
            {
                pos = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
            }
            else if (text == "Blinds")
            {
                pos = Positions.SB | Positions.BB;
            }
            else if (text == "EP")
            {
                pos = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2;
            }
            else if (text == "UTG,MP")
            {
                pos = Positions.MP1 | Positions.MP2; 
            }
            else 
            {
                // For "CO,BTN" with CO visited before BTN, the comma check adds CO and leaves
                // "BTN". That text then equals BTN exactly, which adds it and ends the loop.
                foreach (var position in EnumHelper.GetValues<Positions>())
                {
                    var posString = position.ToString();
                    if (posString == text)
                    {
                        pos |= position;
                        break;
                    }
                    else if (text.EndsWith(posString))
                    {
                        pos |= position;
                        text = text.Remove(text.Length - posString.Length, posString.Length).Trim();
                    }

                    if (text.Contains(posString + ","))
                    {
                        pos |= position;
                        text = text.Replace(posString + ",", "").Trim();
                    }
                }                
            }

            return pos != 0;
        }        
    }
}

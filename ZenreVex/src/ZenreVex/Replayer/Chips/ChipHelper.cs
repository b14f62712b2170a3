/*
 * Turns a money amount into a list of chip denominations, then groups those chips into a limited
 * number of heaps for display. A shared bitmap cache is kept alongside for chip images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex.Replayer.Chips
{
    public static class ChipHelper
    {
        public static BitmapCache ChipBitmapCache = new BitmapCache();

        public static List<ReplayerChip> GetChips(double value, List<ReplayerChip> possibleChips)
        {
            // Works greedily in the order of possibleChips, so that list must run from largest to
            // smallest value. For example, 3.5 with chips [1, 0.5] gives three 1s and one 0.5. Any
            // remainder below the smallest chip is dropped.
            value = Math.Round(value, 2);
            var chips = new List<ReplayerChip>();
            double percentage = 0;
            double currentValue = value;
            foreach (var chip in possibleChips)
            {

                // The quotient is rounded to 6 places before truncation, so 0.9999999 counts as
                // one chip instead of zero.
                if (((int)Math.Round(currentValue / chip.Value, 6)) > 0)
                {
                    var chipCount = ((int)Math.Round(currentValue / chip.Value, 6));
                    // At most 20 chips are taken per denomination. Value left over by this cap
                    // falls through to the smaller chips.
                    for (int i = 0; i < chipCount && i < 20; i++)
                    {
                        chips.Add(chip);
                        percentage += chip.Value;
                        currentValue -= chip.Value;
                    }
                }
            }
            return chips;
        }
        public static List<List<ReplayerChip>> GetChipHeaps(List<ReplayerChip> chips, int maxHeapCount, int maxChipsInHeap)
        {
            var heaps = new List<List<ReplayerChip>>();
            var chipsValues = chips.Select(x => x.Value).Distinct().ToList();
            for (int i = 0; i < chipsValues.Count; i++)
            {
                // Each of the first maxHeapCount distinct values gets its own heap, capped at
                // maxChipsInHeap. Later values are appended to the last heap until it is full. For
                // example, with 3 heaps and 4 values, the fourth value tops up heap three.
                if (i < maxHeapCount)
                {
                    heaps.Add(chips.Where(x => x.Value.IsAlmostEqual(chipsValues[i])).Take(maxChipsInHeap).ToList());
                }
                else
                {
                    var heap = heaps.Last();
                    foreach (var chip in chips.Where(x => x.Value.IsAlmostEqual(chipsValues[i])))
                    {
                        if (heap.Count >= maxChipsInHeap)
                        {
                            break;
                        }
                        heap.Add(chip);
                    }
                }
            }
            return heaps;
        }
    }
}

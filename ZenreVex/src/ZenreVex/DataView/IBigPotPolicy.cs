/*
 * Classifies a report hand as a big win or a big loss through two separate checks.
 */
using Placeholders;

namespace ZenreVex.DataView
{
    public interface IBigPotPolicy
    {
        bool IsBigWin(HandRecord reportHandData);
        bool IsBigLoss(HandRecord reportHandData);
    }
}

/*
 * Progress callbacks while a filter is checked against hands.
 */
using HandModels;

namespace ZenreVex.FilterEditor
{
    public interface IFilterCheckObserver
    {
        /// <summary>
        /// OnHandProcessed fires for each hand, while the case and opportunity callbacks also pass
        /// the player that was hit.
        /// </summary>
        void OnHandProcessed(HandRecord hand);
        void OnCaseFound(HandRecord hand, string hitedPlayer);
        void OnOpportunitiyFound(HandRecord hand, string hitedPlayer);
    }
}

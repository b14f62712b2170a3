using HandModels;

namespace ZenreVex.Common
{
    /// <summary>
    /// Source of stored hands for callers holding only a database id.
    /// </summary>
    public interface IHandsProvider
    {
        //Ищем руку в базе по её идентификатору
        HandRecord GetHand(int idInDatase);
    }
}

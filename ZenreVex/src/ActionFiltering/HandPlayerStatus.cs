using App.Choices;

namespace ActionFiltering
{
    /// <summary>
    /// A hand player's seat as the table shows it: the player seated there and whether he sits out.
    /// </summary>
    public class HandPlayerStatus
    {
        public PlayerId PlayerId;
        public bool IsSittingOut;
    }
}

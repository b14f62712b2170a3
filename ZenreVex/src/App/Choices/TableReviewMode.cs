namespace App.Choices
{
    /// <summary>
    /// A table shown for review (a hand looked at again) rather than played: its HUD reads no
    /// initial statistics from the database.
    /// </summary>
    public class TableReviewMode
    {
        public bool IsActive;
    }
}

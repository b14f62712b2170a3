namespace App.Choices
{
    /// <summary>
    /// The kind of client a hand was played on.
    /// </summary>
    public class HandPlatform
    {
        public bool IsMobile;
    }
}

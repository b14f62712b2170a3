namespace App.Choices {
    /// <summary>
    /// Default has value 0, so an unassigned Mode reads as Default.
    /// </summary>
    public enum Mode {
        Default,
        Alternate,
        Special,
    }
}

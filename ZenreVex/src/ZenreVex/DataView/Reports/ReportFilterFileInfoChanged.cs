namespace ZenreVex.DataView.Reports
{
    /// <summary>
    /// This Prism event tells the report filter states that a filter file's info has changed.
    /// </summary>
    public class ReportFilterFileInfoChanged : Microsoft.Practices.Prism.Events.CompositePresentationEvent<ReportFilterFileInfo>
    {
    }
}

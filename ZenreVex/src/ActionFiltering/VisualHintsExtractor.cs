namespace ActionFiltering
{
    /// <summary>
    /// Visual hints of a live hand's frames, attached to the hand state once it is ready to send.
    /// </summary>
    public class VisualHintsExtractor
    {
    }
}

namespace ZenreVex.Model
{
    /// <summary>
    /// The marker a user set on an alias, stored as one JSON file per alias id.
    /// </summary>
    public class AliasColorMarker
    {
        public int AliasId;
        public ColorMarker ColorMarker;
    }
}

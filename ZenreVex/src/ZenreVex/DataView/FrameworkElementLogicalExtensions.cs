namespace ZenreVex.DataView
{
    public static class FrameworkElementLogicalExtensions
    {
        /// <summary>
        /// Places the element in a grid cell and returns it, keeping its own type for further setup.
        /// </summary>
        public static T SetColumnRow<T>(this T element, int column, int row, int columnSpan = 1, int rowSpan = 1) where T : FrameworkElementLogical
        {
            element.Column = column;
            element.Row = row;
            element.ColumnSpan = columnSpan;
            element.RowSpan = rowSpan;
            return element;
        }
    }
}

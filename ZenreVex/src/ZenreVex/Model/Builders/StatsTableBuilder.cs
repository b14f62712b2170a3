/*
 * Records column and row counts through setters that return the builder, so the calls chain; both
 * counts default to zero.
 */
namespace ZenreVex.Model.Builders
{
    public class StatsTableBuilder
    {
        int _columns;
        private int _rows;

        public StatsTableBuilder Columns(int columns)
        {
            _columns = columns;
            return this;
        }

        public StatsTableBuilder Rows(int rows)
        {
            _rows = rows;
            return this;
        }
    }
}

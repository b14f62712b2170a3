/*
 * Packs a position and a columns-by-rows table size, built from raw doubles and ints, into one
 * command parameter object.
 */
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public class CreateTableCommandParameter
    {
        public Point Point;
        public Common.TableSize TableSize;

        public CreateTableCommandParameter(double x, double y, int columns, int rows)
        {
            Point = new Point(x, y);
            TableSize = new Common.TableSize(columns, rows);
        }
    }
}

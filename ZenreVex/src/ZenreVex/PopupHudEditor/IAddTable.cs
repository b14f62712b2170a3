/*
 * One method taking the column count first, then the row count.
 */
namespace ZenreVex.PopupHudEditor
{
    public interface IAddTable
    {
        void AddTable(int columns, int rows);
    }
}

/*
 * Serializable row-and-column size for a table, with value equality, plus event args that carry
 * one.
 */
using System;
using ProtoBuf;

namespace ZenreVex.Common
{
    [Serializable]
    [ProtoContract]
    public class TableSize : IEquatable<TableSize>
    {
        [ProtoMember(1)]
        public int Rows { get; set; }

        [ProtoMember(2)]
        public int Columns { get; set; }

        public TableSize()
        {
        }

        /// <summary>
        /// Columns come first in the constructor, even though Rows is member 1.
        /// </summary>
        public TableSize(int columns, int rows)
        {
            Rows = rows;
            Columns = columns;
        }

        #region IEquatable<TableSize> Members

        /// <summary>
        /// A null other gives false. Only this typed overload compares by value; == and
        /// Equals(object) still compare references.
        /// </summary>
        public bool Equals(TableSize other)
        {
            return other != null && other.Rows == Rows && other.Columns == Columns;
        }

        #endregion
    }

    public class TableSizeEventArgs : EventArgs
    {
        public TableSize TableSize;
    }
}

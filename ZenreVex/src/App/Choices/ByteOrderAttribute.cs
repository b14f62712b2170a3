using System;

namespace App.Choices {
    /// <summary>
    /// Marks a member or type with its order number; the number is kept for whoever reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class ByteOrderAttribute : Attribute {
        public ByteOrderAttribute(int order) {
            Order = order;
        }

        public int Order { get; }
    }
}

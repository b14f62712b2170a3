using System.Collections.Generic;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A tab of a popup; its Id is what a cell's assigned popup refers to.
    /// </summary>
    [ProtoContract]
    public class StatPage : MultiEntity
    {
        [ProtoMember(1)]
        public List<StatPageItem> StatPageItems = new List<StatPageItem>();

        public List<StatPageItem> Items => StatPageItems;

        public string Title => Name;

        public StatPage()
        {
            Id = global::Common.IdHelper.GenerateUniqueId();
        }

        public StatPage(string name) : this()
        {
            Name = name;
        }
    }
}

/*
 * Base type for named, saved entities. Protobuf-net serializes the listed subtypes through it, and
 * it carries their shared id, name, description and pack data. Whether an entity is locked follows
 * from PackId, PathDirectory is kept only in memory, and sorting compares names ordinally.
 */
using System;
using Common;
using ZenreVex.Model;
using ZenreVex.RangeResearch;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// Each subtype is read back by its tag number, so a tag already in stored data must keep its
    /// number. New tags must not clash with these or with member tags 1 to 8.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10, typeof (Filter))]
    [ProtoInclude(11, typeof (FilterGroup))]
    [ProtoInclude(12, typeof (StatPage))]
    [ProtoInclude(13, typeof (HudProfile))]
    [ProtoInclude(14, typeof (PopupProfile))]
    [ProtoInclude(15, typeof (PlayerTypeProfile))]
    [ProtoInclude(16, typeof (TemplatedBorder))]
    [ProtoInclude(17, typeof (TemplatedBackground))]
    [ProtoInclude(18, typeof (TemplatedFont))]
    [ProtoInclude(19, typeof (Template <BorderOptions>))]
    [ProtoInclude(20, typeof (Template <FontOptions>))]
    [ProtoInclude(21, typeof (Template <CellBackground>))]
    [ProtoInclude(22, typeof (ExpressionStat))]
    [ProtoInclude(23, typeof (Badge))]
    [ProtoInclude(24, typeof(RangeReport))]
    [ProtoInclude(25, typeof(PlayerAlias))]
    public class MultiEntity : ProtoObject, IComparable<MultiEntity>, IHasId
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public bool IsBase { get; set; }

        [ProtoMember(4)]
        public string Description { get; set; }

        [ProtoMember(5)]
        public string PackId;

        [ProtoMember(6)]
        public string PackName;

        [ProtoMember(7)]
        public bool IsHiddenInEditor;

        [ProtoMember(8)]
        public bool ShouldBeRemovedIfNotPurchased;

        /// <summary>
        /// A null, empty or whitespace PackId means unlocked.
        /// </summary>
        public bool IsLocked => !string.IsNullOrWhiteSpace(PackId);

        /// <summary>
        /// Carries no ProtoMember attribute, so it is not serialized and comes back unset after
        /// loading.
        /// </summary>
        public string PathDirectory { get; set; }

        #region IComparable Members

        /// <summary>
        /// A null other sorts before this entity. Ordinal comparison puts "B" before "a".
        /// </summary>
        public int CompareTo(MultiEntity other)
        {
            if (other == null)
            {
                return 1;
            }

            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion
    }
}

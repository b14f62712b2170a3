using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataView.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A hand not loaded yet, by its handhistory id, with how it is to be shown once loaded.
    /// </summary>
    public class HandIdViewProps
    {
        public int HandId;
        public string PlayerInFocus;
        public ZenreVex.Model.FilterGroup Group;
        public HandViewContext Context = new HandViewContext();
        public HandViewOptions Options = new HandViewOptions();

        public static HandIdViewPropsBuilder Create(int handId) => new HandIdViewPropsBuilder(handId);

        /// <summary>
        /// One props per id, each set up by the same builder steps.
        /// </summary>
        public static List<HandIdViewProps> FromHandIds(IEnumerable<int> handIds, Func<HandIdViewPropsBuilder, HandIdViewPropsBuilder> build)
        {
            return handIds.Select(id => build(Create(id)).Build()).ToList();
        }

        public HandViewProps ToHandViewProps(HandModels.HandRecord hand)
        {
            return new HandViewProps(hand, PlayerInFocus) { Group = Group, Context = Context, Options = Options };
        }
    }
}

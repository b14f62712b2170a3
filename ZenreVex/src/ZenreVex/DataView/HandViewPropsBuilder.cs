using System.Collections.Generic;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Fluent builder for HandViewProps; every call changes the same instance.
    /// </summary>
    public class HandViewPropsBuilder
    {
        private readonly HandViewProps _props;

        public HandViewPropsBuilder(HandModels.HandRecord hand)
        {
            _props = new HandViewProps { Hand = hand };
        }

        public HandViewPropsBuilder Player(string nickname)
        {
            _props.PlayerInFocus = nickname;
            return this;
        }

        public HandViewPropsBuilder Player(IFocusedPlayerProvider provider)
        {
            _props.Context.IFocusedPlayerProvider = provider;
            return this;
        }

        public HandViewPropsBuilder Group(ZenreVex.Model.FilterGroup group)
        {
            _props.Group = group;
            return this;
        }

        public HandViewPropsBuilder NoteGroups(List<NoteGroup> noteGroups)
        {
            _props.Context.NoteGroups = noteGroups;
            return this;
        }

        public HandViewPropsBuilder Filter(int filterId)
        {
            _props.Context.FilterId = filterId;
            return this;
        }

        public HandViewPropsBuilder DisplayDatePlayed(bool value)
        {
            _props.Options.DisplayDatePlayed = value;
            return this;
        }

        public HandViewProps Build() => _props;
    }
}

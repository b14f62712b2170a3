using System.Collections.Generic;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Fluent builder for HandIdViewProps; every call changes the same instance.
    /// </summary>
    public class HandIdViewPropsBuilder
    {
        private readonly HandIdViewProps _props;

        public HandIdViewPropsBuilder(int handId)
        {
            _props = new HandIdViewProps { HandId = handId };
        }

        public HandIdViewPropsBuilder Player(string nickname)
        {
            _props.PlayerInFocus = nickname;
            return this;
        }

        public HandIdViewPropsBuilder Player(IFocusedPlayerProvider provider)
        {
            _props.Context.IFocusedPlayerProvider = provider;
            return this;
        }

        /// <summary>
        /// An alias key focuses whichever of the alias's players sat in the hand; a single player
        /// or null changes nothing.
        /// </summary>
        public HandIdViewPropsBuilder Player(PlayerAliasKey? playerAliasKey)
        {
            if (playerAliasKey?.IsAlias == true)
                _props.Context.IFocusedPlayerProvider = new PlayerAliasKeyFocusedPlayerProvider(playerAliasKey.Value);
            return this;
        }

        public HandIdViewPropsBuilder Group(FilterGroup group)
        {
            _props.Group = group;
            return this;
        }

        public HandIdViewPropsBuilder NoteGroups(List<NoteGroup> noteGroups)
        {
            _props.Context.NoteGroups = noteGroups;
            return this;
        }

        public HandIdViewPropsBuilder Filter(int filterId)
        {
            _props.Context.FilterId = filterId;
            return this;
        }

        public HandIdViewPropsBuilder CustomFilter(Filter filter)
        {
            _props.Context.CustomFilter = filter;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerBasedOnFilter(bool detect)
        {
            _props.Context.DetectPlayerBasedOnFilter = detect;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerIfHeHitedFilterOpps(bool detect)
        {
            _props.Context.DetectPlayerIfHeHitedFilterOpps = detect;
            return this;
        }

        public HandIdViewPropsBuilder DetectedByFilterPlayerHitedAction(ActionTypes? action)
        {
            _props.Context.DetectedByFilterPlayerHitedAction = action;
            return this;
        }

        public HandIdViewPropsBuilder DetectedByFilterPlayerPocketHandCellNmb(int cellNmb)
        {
            _props.Context.DetectedByFilterPlayerPocketHandCellNmb = cellNmb;
            return this;
        }

        public HandIdViewProps Build() => _props;
    }
}

/*
 * Turns one hand's collected live actions into hand-history text, returned in a StringBuilder.
 */
using JalriVo.LiveActions;
using System;
using System.Text;

namespace JalriVo.HandHistoryConverter
{
    public interface ILiveActionHhConverter
    {
        StringBuilder Convert(LiveHandActions liveActions);
    }
}

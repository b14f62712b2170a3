/*
 * Describes a piece of live data by its game number and by whether it starts a hand.
 */
using System;

namespace JalriVo.LiveActions
{
    public interface ILiveData
    {
        Boolean IsStartingHandData { get; }

        Int64 GameNumber { get; }
    }
}

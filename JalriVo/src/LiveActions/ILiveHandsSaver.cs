/*
 * Saves hand-history text for a table and room, optionally under a given directory, and checks
 * whether a game number is already saved.
 */
using System;

namespace JalriVo.LiveActions
{
    public interface ILiveHandsSaver
    {
        void SaveLiveHh(String hh, DateTime datePlayer, String tableName, String roomName, String dir = null);
        Boolean IsSaved(Int64 gameNumber, DateTime datePlayer, String tableName, String roomName, String dir = null);
    }
}

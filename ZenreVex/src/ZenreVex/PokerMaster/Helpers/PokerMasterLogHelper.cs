using App.Choices;
using Common;
using ZenreVex.Common;
using JalriVo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace ZenreVex.PokerMaster.Helpers
{
    /// <summary>
    /// Saves the data of a failed hand to the logs directory so it can be studied later, after
    /// logging the exception.
    /// </summary>
    public class PokerMasterLogHelper
    {
        public static void LogHandError(string msg, Exception ex, List<RoomStateChange> stateChanges, SessionAdvanced log)
        {
            // The exception is always logged to the PokerMaster session, even when nothing is
            // saved.
            LogSessions.PokerMaster.LogException(msg, ex);
            // Nothing is written when the list is null or holds only null entries.
            if (stateChanges != null && stateChanges.NotNull().Any())
            {
                string directory = LogSessions.LogsDirectory + "\\PokerMasterErrorHands";
                // The file is named after the first state change's game number, so a second
                // failure in the same game overwrites the earlier file.
                string msg1 = $"{directory}\\{stateChanges.First().GameNumber}.txt";
                (log ?? LogSessions.PokerMaster).LogMessage("Error hand saved into \"" + msg1+ "\"");
                // The directory must exist before the write, or the file write throws.
                DirectoryHelper.CreateIfNotExists(directory);
                File.WriteAllText(msg1, stateChanges.SerializeToString());
            }
        }

        /// <summary>
        /// Same as the overload above, but saves raw packets as bytes and takes the game number
        /// from the caller.
        /// </summary>
        public static void LogHandError(string msg, Exception ex, List<PacketReceivedEventArgs> packets, SessionAdvanced log, long gameNumber)
        {
            LogSessions.PokerMaster.LogException(msg, ex);
            if (packets != null && packets.NotNull().Any())
            {
                string directory = LogSessions.LogsDirectory + "\\PokerMasterErrorHands";
                // A game number of zero means it is unknown. The name then gets a "U" prefix and a
                // generated id so unknown hands don't overwrite each other.
                string msg1 = directory + "\\" + (gameNumber != 0 ? gameNumber.ToString() : "U" + IdHelper.GenerateUniqueId()) + ".txt";
                (log ?? LogSessions.PokerMaster).LogMessage("Error hand saved into \"" + msg1 +"\"");
                DirectoryHelper.CreateIfNotExists(directory);
                File.WriteAllBytes(msg1, packets.SerializeToBytes());
            }
        }
    }
}

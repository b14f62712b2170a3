using System;
using ActionFiltering;
using Common;
using HandModels;
using JalriVo.LiveActions;

namespace HandHistoryExport
{
    /// <summary>
    /// Saves a finished live hand: writes it as text, saves the text with the room's other live
    /// hands and imports it.
    /// </summary>
    public class HandWriter
    {
        private readonly FilenamePrefixBase _formatter;
        private readonly ILiveHandsSaver _saver;
        private readonly LiveHandAutoImporter _importer;
        private readonly SessionAdvanced _session;

        public HandWriter(FilenamePrefixBase formatter, ILiveHandsSaver saver, LiveHandAutoImporter importer, SessionAdvanced session)
        {
            _formatter = formatter ?? throw new ArgumentNullException(nameof(formatter));
            _saver = saver;
            _importer = importer;
            _session = session;
        }

        /// <summary>
        /// Runs off the caller's thread, so a failure is logged rather than thrown.
        /// </summary>
        public void A(HandRecord hand)
        {
            if (hand == null)
                throw new ArgumentNullException(nameof(hand));

            try
            {
                string text = _formatter.FormatHandHistory(hand);
                _session?.LogString($"HH #{hand.GameNumber}", text);
                _saver?.SaveLiveHh(text, hand.DatePlayed, hand.TableName, hand.Room.ToString(), null);
                _importer?.ImportLiveHand(text, hand);
            }
            catch (Exception e)
            {
                _session?.LogException($"Failed to save hand #{hand.GameNumber}", e);
            }
        }
    }
}

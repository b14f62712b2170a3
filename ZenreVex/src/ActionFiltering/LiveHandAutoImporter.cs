/*
 * Imports one finished live hand's text through AutoImportHelper, wrapped as a single parse
 * result. While a manual import is running the hand is skipped with a log message. An import count
 * of 1 is logged as success, 0 throws, and any other count passes silently.
 */
using System.Text;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using HandModels;

namespace ActionFiltering
{
    public class LiveHandAutoImporter
    {
        private readonly ImportStateProvider _importStateProvider = Workflow.Get<ImportStateProvider>();
        private readonly AutoImportHelper _autoImportHelper = new AutoImportHelper();

        public void ImportLiveHand(string handHistory, HandRecord hh)
        {
            if (_importStateProvider.IsManualImportRunning)
            {
                LogSessions.Live.LogMessage("Live hand auto import skipped because manual import is running");
                return;
            }

            int result = _autoImportHelper.ImportNewHands(
                ObjectExtentions.ToIEnumerableWithSingleItem(
                    HandLightParseResult.FromLiveHand(hh, new StringBuilder(handHistory))));
            if (result == 1)
            {
                LogSessions.Live.LogMessage($"Live hand #{hh.GameNumber} successfully autoimported");
            }
            else if (result == 0)
            {
                throw new System.InvalidOperationException($"Failed to auto import live hand #{hh.GameNumber}");
            }
        }
    }
}

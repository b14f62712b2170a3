/*
 * Responds to a profile switch by closing any open popup, reopening the range report popup
 * detached with the chosen popup profile, and storing that profile id in the range research
 * config.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.RangeResearch
{
	public class RangeReportDetachedSwitchDialogObserver : ISwitchProfileDialogObserver
	{
		public RangeReportResultViewModel RangeReportResultViewModel;
		public Window PopupWindow;


		public void OnProfileSwitched(GameTypeProfile gameType, int profileId)
		{
			// A null PopupWindow is skipped, so this also works when no popup is open.
			PopupWindow?.Close();
			RangeReportResultViewModel.OpenPopupDetached(RangeReportResultViewModel.StatisticsViewContext.Do(v => v.PopupProfile = profileId.FindEntity<PopupProfile>()));
			ConfigRangeResearch.Instance.ReportPopupProfileId = profileId;
			// The id is assigned first, so the saved config includes the new profile.
			ConfigRangeResearch.Instance.Save();
		}

		public void OnGameTypeSwitched(GameTypeProfile gameType, int profileId)
		{
		}
	}
}

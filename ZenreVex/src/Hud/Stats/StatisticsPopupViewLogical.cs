/*
 * Builds the statistics popup for one player and keeps it current while hands are auto-imported.
 * The constructor stores the view data and context, subscribes to the hand-imported event, and
 * adds a graphs tab only when the player's statistics hold data for the profile's game type: cash
 * data for cash ranges, tourney data otherwise. GetRootView wraps that data in a MainPopupView
 * whose look comes from the popup profile. Each imported hand that involves this player triggers a
 * redraw on the dispatcher.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Parsing;
using HandModels;
using Placeholders;
using HandRecord = HandModels.HandRecord;
using static ZenreVex.Common.DispatcherHelper;

namespace Hud.Stats
{
public class StatisticsPopupViewLogical : PopupViewLogical
{
    private StatisticsViewData data;
    private ViewState viewContext;

    public StatisticsViewData GetData()
    {
        return data;
    }

    public void SetData(StatisticsViewData value)
    {
        data = value;
    }

    public ViewState GetViewContext()
    {
        return viewContext;
    }

    public void SetViewContext(ViewState value)
    {
        viewContext = value;
    }

    public StatisticsPopupViewLogical(StatisticsViewData data, ViewState context, PopupProfile popupProfile) : base(popupProfile.Popup, data, context)
    {
        SetData(data);
        SetViewContext(context);
        Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnImportCompleted);

        if (data.GameTypeProfile.GameTypesRange.IsCash ? data.Psd?.HasCashDatas() == true : data.Psd?.HasTourneyDatas() == true)
            AddLogicalChild(new GraphsTabItemLogical(data.Psd, data.GameTypeProfile.GameTypesRange.IsTourney));
    }

    public override System.Windows.FrameworkElement GetRootView()
    {
        return new MainPopupView
        {
            DataContext = new MainPopupViewModel(GetData(), GetViewContext()),
            Background = Popup.Background.ToBrush(),
            TabsPlacement = Popup.TabsPlacement,
            TabStripPlacement = Popup.TabsPlacement != PopupTabsPlacement.TopLeft ? (Popup.TabsPlacement == PopupTabsPlacement.LeftTop ? Dock.Left : Dock.Bottom) : Dock.Top,
            IsContentSwitchAnimated = false
        };
    }

    private void OnImportCompleted(HandRecord hand)
    {
        // Hands arriving while the auto-import worker is stopped are ignored, so no redraw happens
        // for them.
        if (!AutoImportWorker.IsStarted)
            return;

        if (hand.Players.Any(IsMine))
            Invoke(Render, DispatcherPriority.Normal);
    }

    private bool IsMine(PlayerState player)
    {
        // Plain string equality, so the match is case-sensitive.
        return player.Nickname == GetData().Nickname;
    }

    private void Render()
    {
        this.UpdateVisualTree();
    }
}
}

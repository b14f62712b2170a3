/*
 * Renders one positioned item of a stat page as a bordered box and handles dragging, clicking and
 * double-clicking it in the HUD. The constructor picks one child view from the item's content type
 * and subscribes to the moved-in-HUD event. When a read-only item is dragged, OnStatPageItemMoved
 * clamps it inside its parent grid and publishes the move as a fraction of the HUD area. Every
 * other item with matching position parameters receives that message through StatPageItemMoved and
 * shifts by the same fraction, converted back to pixels for its own HUD size. A left click opens
 * the main popup, and a right-click double-click toggles this player's popup.
 */
using System;
using System.Windows;
using System.Windows.Input;
using App.Hud.Display;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Poker;
using Hud.Stats;
using Placeholders;

namespace ZenreVex.DataView
{
public class StatPageItemViewLogical : BorderLogical, IDoubleClickObserver
{
    public readonly ViewState Context;

    public StatPageItem StatPageItem { get; set; }
    public StatisticsViewData Data { get; set; }
    public HudElementPositionParams HudElementPositionParams { get; set; }
    public int SeatNmbInHud { get; set; }
    public NicknameRoom? Player { get; set; }
    public PlayerAliasKey PlayerAliasKey { get; set; }

    public StatPageItemViewLogical(StatPageItem statPageItem, StatisticsViewData data, ViewState context, HudElementPositionParams hudElementPositionParams = default)
    {
        Context = context;
        StatPageItem = statPageItem;
        Data = data;
        HudElementPositionParams = hudElementPositionParams;
        PlayerAliasKey = data.PlayerAliasKey;
        Player = context.SelectedRoom;

        BorderBrush = statPageItem.Border.Brush;
        BorderThickness = new Thickness(statPageItem.Border.EdgeValue);

        // Only the first matching branch runs. Content of an unlisted type, or a listed type whose
        // context condition fails, leaves the border empty.
        if (statPageItem.Content is StatsTable)
            AddLogicalChild(new StatsTableViewLogical(statPageItem.Content as StatsTable, data, context, this));
        else if (statPageItem.Content is PreflopDiagramOptions && !context.IsLoaded)
            AddLogicalChild(new PreflopDiagramViewLogical(statPageItem.Content as PreflopDiagramOptions, data, context));
        else if (statPageItem.Content is Model.Popup)
            AddLogicalChild(new PopupViewLogical((Model.Popup)statPageItem.Content, data, context.Clone().Do(c => c.ShowTabsSecondary = true)));
        else if (statPageItem.Content is NotesContainer && !context.IsReadOnly && !context.GetUseCustomFilter())
            AddLogicalChild(new NotesContainerViewLogical((NotesContainer)statPageItem.Content, data, context, statPageItem.Bounds.Width));
        else if (statPageItem.Content is HandsContainer && !context.GetUseCustomFilter())
            AddLogicalChild(new HandsContainerViewLogical((HandsContainer)statPageItem.Content, data.Clone().WithStatData(data.GameTypeStatData?.GetStatData(((HandsContainer)statPageItem.Content).FilterId)), context, statPageItem.Bounds.Size));

        Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(StatPageItemMoved);
    }

    public override FrameworkElement GetRootView()
    {
        var rootView = UpdateView(new BorderlessEmptyBorder());

        if (Context.IsReadOnly)
        {
            // Items inside a nested popup (ShowTabsSecondary) are not draggable.
            if (!Context.ShowTabsSecondary)
                MovementBehavior.EnableMoving(rootView, OnStatPageItemMoved);
            rootView.MouseLeftButtonDown += RootView_MouseLeftButtonDown;
            ((System.Windows.Controls.Border)rootView).Background = "#01000000".ToBrush();
            // A light blue one-pixel rounded outline marks an item while the popup is shown
            // without a secondary header and with stats hidden.
            if (Context.ShowPopup && !Context.HasHeaderSecondary && !Context.ShowStats)
            {
                ((System.Windows.Controls.Border)rootView).BorderThickness = new Thickness(1);
                ((System.Windows.Controls.Border)rootView).BorderBrush = System.Windows.Media.Brushes.LightBlue;
                ((System.Windows.Controls.Border)rootView).CornerRadius = new CornerRadius(2);
            }
        }

        if (!Context.HasHeader && !Context.HasHeaderSecondary && Context.IsReadOnly && !Context.IsLoadedSecondary)
        {
            DoubleClickHelper.SetByRightClick(rootView, true);
            DoubleClickHelper.SetDoubleClickObserver(rootView, this);
        }

        return rootView;
    }

    private void RootViewOnMovedGlobal(StatPageItemMovedMessage message, FrameworkElement rootView)
    {
        // The sender has already moved itself. Only items with the same position parameters (the
        // replayer flag is ignored) follow, and they must also share the sender's HasHeader unless
        // replayer synchronisation is on.
        if (message.Sender != this)
            if (message.Sender.HudElementPositionParams.EqualsIgnoringIsReplayer(HudElementPositionParams))
                if (ConfigReplayer.I.SynscronizeHUDWithRealGame || Context.HasHeader == message.Sender.Context.HasHeader)
                {
                    var rect = Context.DisplayMode?.GetCurrentRectScaled();
                    if (rect.HasValue)
                    {
                        var rendererSize = HudGeometry.GetHudArea(rect.Value).InnerSize();
                        // The delta is a fraction of the HUD inner size. For example, an inner
                        // width of 800 and Delta.X of 0.05 shift the margin 40 pixels right.
                        rootView.ShiftMargin(rendererSize.Width * message.Delta.X, rendererSize.Height * message.Delta.Y);
                    }
                }
    }

    private void OnStatPageItemMoved(object sender, MovingHelper.MovedEventArgs e)
    {
        try
        {
            var border = (System.Windows.Controls.Border)sender;
            var content = (FrameworkElement)border.Child;
            var rect = Context.DisplayMode?.GetCurrentRectScaled();
            var parentGrid = border.FindParent<System.Windows.Controls.Grid>();
            if (rect.HasValue && parentGrid != null)
            {
                var hudArea = HudGeometry.GetHudArea(rect.Value);
                var hudSize = hudArea.InnerSize();
                var delta = MovementBehavior.NormalizePoint(hudArea.InnerArea(), e.Delta);
                // When the content is wrapped in a ClippingBorder, the inner child is measured
                // instead, because that child holds the real size.
                content = (FrameworkElement)(content as MaterialBrataRo.ClippingBorder)?.Child ?? content;

                var margin = border.Margin;
                // Allows one pixel of tolerance at the right and bottom edges of the parent grid.
                if (margin.Left < 0
                    || margin.Top < 0
                    || margin.Left + content.ActualWidth > parentGrid.ActualWidth - 1
                    || margin.Top + content.ActualHeight > parentGrid.ActualHeight - 1)
                {
                    var oldMargin = border.Margin;
                    // Clamps into 0 through parent size minus content size minus 2. For example,
                    // with a grid 500 wide, content 100 wide and Left 450, the check 550 > 499
                    // fails, and Left becomes min(398, 450) = 398.
                    border.Margin = new Thickness(
                        Math.Min(parentGrid.ActualWidth - content.ActualWidth - 2, Math.Max(0, border.Margin.Left)),
                        Math.Min(parentGrid.ActualHeight - content.ActualHeight - 2, Math.Max(0, border.Margin.Top)),
                        0,
                        0);
                    // The clamp correction, here -52 divided by the HUD width, is added to the
                    // delta, so the other items move only as far as this one actually did.
                    delta = delta.Shift((border.Margin.Left - oldMargin.Left) / hudSize.Width, (border.Margin.Top - oldMargin.Top) / hudSize.Height);
                }

                Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Publish(new StatPageItemMovedMessage
                {
                    Sender = this,
                    Delta = delta
                });
            }
        }
        catch (Exception ex)
        {
            // Failures are logged as a warning and swallowed, so a failed move leaves the item
            // where the drag put it.
            LogSessions.Hud.LogExceptionUnique("in OnStatPageItemMoved", ex, null, Level.Warning);
        }
    }
    
    private void RootView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (!ConfigHudGeneral.I.DisablePopups && !Context.IsLoadedSecondary)
        {
            var playerAliasKey = PlayerAliasKey;
            var gameTypeProfile = Data.GameTypeProfile;
            // The popup gets a new context with only the listed flags copied. Player statistics
            // are passed only while ShowPopup is on, and the column count is carried over.
            var context = new ViewState
            {
                IsLoaded = Context.IsLoaded,
                IsSelected = Context.IsSelected,
                ShowPopup = Context.ShowPopup,
                HasHeaderSecondary = Context.HasHeaderSecondary,
                IsHero = Context.IsHero
            };
            context.PlayerStatistics = Context.ShowPopup ? Data.Psd : null;
            context.ColumnCount = Context.ColumnCount;
            StatisticsPopupService.ShowMainPopup(playerAliasKey, gameTypeProfile, context, null, null, false);
        }
    }

    public void OnDoubleClick()
    {
        // The double-click is ignored while the far popup is visible or the context is a secondary
        // loaded one.
        if (!Context.DisplayMode.WindowSequence().TableRenderer.WindowModeController.Base.State.FarPopupVisible && !Context.IsLoadedSecondary)
        {
            if (!Player.HasValue)
                throw new System.InvalidOperationException("Can't process double click when Player is null");
            
            // Flips ShowPopup, then applies the new value to this player's value-binding object,
            // so the stored flag and the HUD visibility stay in step.
            Context.SetShowPopup(!Context.ShowPopup);
            Context.DisplayMode.SetValueBindingObjectVisibility(Player.Value.Nickname, Context.ShowPopup);
        }
    }

    public override string ToString()
    {
        return Player?.Nickname + ": " + StatPageItem.Content?.GetType().Name;
    }

    private void StatPageItemMoved(StatPageItemMovedMessage message)
    {
        // Move messages that arrive before the root view exists are dropped, because there is
        // nothing to shift yet.
        if (RootView != null)
        {
            RootViewOnMovedGlobal(message, RootView);
        }
    }
}
}

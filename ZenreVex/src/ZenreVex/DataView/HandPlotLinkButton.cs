using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Posts the hand history to the hand sharing site and copies the permanent link it returns
    /// to the clipboard; the link is then shown on the button.
    /// </summary>
    public class HandPlotLinkButton : Button
    {
        private readonly HandPlotInfo hand;

        public HandPlotLinkButton(HandPlotInfo hand)
        {
            this.hand = hand;
            Content = "Get link";
            Padding = new Thickness(10, 4, 10, 4);
            Click += OnClick;
        }

        private async void OnClick(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            try
            {
                var link = await HandPostService.Post(hand.HandHistory);
                Clipboard.SetText(link);
                Content = link;
                ToolTip = link;
            }
            catch (Exception ex)
            {
                LogSessions.Main.LogException(ex);
                ToolTip = ex.Message;
            }
            finally
            {
                IsEnabled = true;
            }
        }
    }
}

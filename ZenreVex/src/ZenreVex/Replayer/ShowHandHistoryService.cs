/*
 * Shows raw hand history text in a window with a copy command. The service builds the view model,
 * applies the top-most flag and shows the window.
 */
using Common;
using Common.Helpers;

namespace ZenreVex.Replayer
{
  public class HandHistoryWindowViewModel : ObservableObject
  {
    private string _handHistory;
    private System.Windows.Input.ICommand _copyCommand;

    public HandHistoryWindowViewModel(string hh)
    {
      HandHistory = hh;

      // Copies and checks the constructor argument hh, not the HandHistory property, so later
      // assignments to HandHistory change neither the copied text nor whether the command can run.
      CopyCommand = new RelayCommand(() => ClipboardHelper.Copy(hh),
                                     () => !string.IsNullOrWhiteSpace(hh));
    }

    public string HandHistory
    {
      get => _handHistory;
      set => _handHistory = value;
    }

    public System.Windows.Input.ICommand CopyCommand
    {
      get => _copyCommand;
      set => _copyCommand = value;
    }
  }

  public class ShowHandHistoryService : IShowHandHistoryService
  {
    public void ShowHandHistory(string hh, bool topMost = false)
    {
      var window = new HandHistoryWindow{DataContext = new HandHistoryWindowViewModel(hh)}.TopMost(topMost);
      window.SetOpenInCenterMouse().Show();
    }
  }
}

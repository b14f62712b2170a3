/*
 * Display wrapper for one replayer list item. It formats the amount text and its colour from the
 * focused player's result, exposes mark and selection flags for binding, and hands out the
 * HandRecord as drag data.
 */
using System.Windows.Media;
using Common;
using HandModels;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
  public class ReplayerHandListItemViewModel : ObservableObject, IDragSource
  {
    /// <summary>
    /// Shared by every item: the first brush colours non-negative results, the second colours
    /// losses.
    /// </summary>
    static Brush UsedFontBrush = "#11bb73".ToBrush();
    static Brush UnusedFontBrush = "#e53e74".ToBrush();
    /// <summary>
    /// Resolved once, when the type is first used; only FromHand relies on it, since the
    /// constructor takes the flag directly.
    /// </summary>
    private static readonly IMarkedHandsProvider _imarkedHandsProvider = Workflow.GetOrThrow<IMarkedHandsProvider>();

    #region model
    private readonly ReplayerHandListItem _model;
    private bool _isMarked;
    private bool _isSelected;

    public static ReplayerHandListItemViewModel FromHand(HandRecord hand, string heroname)
    {
      return new ReplayerHandListItemViewModel(ReplayerHandListItem.Fromhand(hand, heroname), _imarkedHandsProvider.IsHandMarked(hand));
    }

    public ReplayerHandListItem Model
    {
      get { return _model; }
    }
    #endregion model

    public ReplayerHandListItemViewModel(ReplayerHandListItem model, bool isMarked)
    {
      _model = model;
      IsMarked = isMarked;
    }

    public bool IsMarked
    {
      get => _isMarked;
      set
      {
        _isMarked = value;
        RaisePropertyChanged("IsMarked");
      }
    }

    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        _isSelected = value;
        RaisePropertyChanged(nameof(IsSelected));
      }
    }

    /// <summary>
    /// Shows the focused player's won amount when HeroDidVpip is set, otherwise the final pot, with
    /// two decimals plus the currency abbreviation. Example: HeroAmountWon -3.456 becomes "-3.46"
    /// followed by the abbreviation. A missing currency falls back to the enum's default value.
    /// </summary>
    public string AmountText => Model.HeroDidVpip
                                  ? $"{Model.HeroAmountWon.Rounded(2):F2}{Model.Hand.Currency.GetValueOrDefault().ToAbbreviation()}"
                                  : $"{Model.FinalPot.Rounded(2):F2}{Model.Hand.Currency.GetValueOrDefault().ToAbbreviation()}";


    /// <summary>
    /// A result of exactly zero gets the win colour; items without HeroDidVpip are drawn white.
    /// </summary>
    public Brush Foreground => Model.HeroDidVpip
                                  ? (Model.HeroAmountWon >= 0 ? UsedFontBrush : UnusedFontBrush)
                                  : Brushes.White;

    public object GetDragData()
    {
      return Model.Hand;
    }
  }
}

using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the hand view settings: colours, fonts, layout switches and margins are copied in by
    /// SetModel and written back by GetModel.
    /// </summary>
    public class ConfigHandViewViewModel : ConfigViewModelBase<ConfigHandView>
    {
        private string backgroundColor;
        private string utgColor;
        private string utg1Color;
        private string utg2Color;
        private string mpColor;
        private string mp1Color;
        private string mp2Color;
        private string cOColor;
        private string btnColor;
        private string sBColor;
        private string bBColor;
        private string heartsColor;
        private string diamondsColor;
        private string spadesColor;
        private string clubsColor;
        private string potColor;
        private string infoColor;
        private string groupColor;
        private bool amountInDollars;
        private bool amountInBB;
        private bool toNotShowAmount;
        private bool isSpaceInAction;
        private double actionFontSize;
        private double potFontSize;
        private double groupFontSize;
        private double infoFontSize;
        private bool isAllActionInOneRow;
        private bool isOneActionRoundInOneRow;
        private bool isEveryActionInOneRow;
        private bool isPotUnderBoardCards;
        private bool isPotInScopes;
        private bool isGroupAboveBoardCards;
        private bool isHerosActionBold;
        private double herosActionFontSize;
        private bool isPotAboveBoardCards;
        private bool isGroupUnderBoardCards;
        private string cardsAbbreviationForeground;
        private bool showBlindsLevelBeforeCards;
        private bool showAnte;
        private bool autoReplay;
        private double cardsWidth;
        private bool showEffStacksize;
        private double stacksizeFontSize;
        private string straddleColor;
        private double cardLeftMargin;
        private double actionLeftMargin;
        private double preflopActionMinWidth;
        private double potLeftMargin;

        public ConfigHandViewViewModel(ConfigHandView model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigHandView model)
        {
            BackgroundColor = model.BackgroundColor;
            UtgColor = model.UtgColor;
            Utg1Color = model.Utg1Color;
            Utg2Color = model.Utg2Color;
            MpColor = model.MpColor;
            Mp1Color = model.Mp1Color;
            Mp2Color = model.Mp2Color;
            COColor = model.COColor;
            BtnColor = model.BtnColor;
            SBColor = model.SBColor;
            BBColor = model.BBColor;
            HeartsColor = model.HeartsColor;
            DiamondsColor = model.DiamondsColor;
            SpadesColor = model.SpadesColor;
            ClubsColor = model.ClubsColor;
            PotColor = model.PotColor;
            InfoColor = model.InfoColor;
            GroupColor = model.GroupColor;
            AmountInDollars = model.AmountInDollars;
            AmountInBB = model.AmountInBB;
            ToNotShowAmount = model.ToNotShowAmount;
            IsSpaceInAction = model.IsSpaceInAction;
            ActionFontSize = model.ActionFontSize;
            PotFontSize = model.PotFontSize;
            GroupFontSize = model.GroupFontSize;
            InfoFontSize = model.InfoFontSize;
            IsAllActionInOneRow = model.IsAllActionInOneRow;
            IsOneActionRoundInOneRow = model.IsOneActionRoundInOneRow;
            IsEveryActionInOneRow = model.IsEveryActionInOneRow;
            IsPotUnderBoardCards = model.IsPotUnderBoardCards;
            IsPotInScopes = model.IsPotInScopes;
            IsGroupAboveBoardCards = model.IsGroupAboveBoardCards;
            IsHerosActionBold = model.IsHerosActionBold;
            HerosActionFontSize = model.HerosActionFontSize;
            IsPotAboveBoardCards = model.IsPotAboveBoardCards;
            IsGroupUnderBoardCards = model.IsGroupUnderBoardCards;
            CardsAbbreviationForeground = model.CardsAbbreviationForeground;
            ShowBlindsLevelBeforeCards = model.ShowBlindsLevelBeforeCards;
            ShowAnte = model.ShowAnte;
            AutoReplay = model.AutoReplay;
            CardsWidth = model.CardsWidth;
            ShowEffStacksize = model.ShowEffStacksize;
            StacksizeFontSize = model.StacksizeFontSize;
            StraddleColor = model.StraddleColor;
            CardLeftMargin = model.CardLeftMargin;
            ActionLeftMargin = model.ActionLeftMargin;
            PreflopActionMinWidth = model.PreflopActionMinWidth;
            PotLeftMargin = model.PotLeftMargin;
        }

        public override ConfigHandView GetModel(ConfigHandView model)
        {
            model.BackgroundColor = BackgroundColor;
            model.UtgColor = UtgColor;
            model.Utg1Color = Utg1Color;
            model.Utg2Color = Utg2Color;
            model.MpColor = MpColor;
            model.Mp1Color = Mp1Color;
            model.Mp2Color = Mp2Color;
            model.COColor = COColor;
            model.BtnColor = BtnColor;
            model.SBColor = SBColor;
            model.BBColor = BBColor;
            model.HeartsColor = HeartsColor;
            model.DiamondsColor = DiamondsColor;
            model.SpadesColor = SpadesColor;
            model.ClubsColor = ClubsColor;
            model.PotColor = PotColor;
            model.InfoColor = InfoColor;
            model.GroupColor = GroupColor;
            model.AmountInDollars = AmountInDollars;
            model.AmountInBB = AmountInBB;
            model.ToNotShowAmount = ToNotShowAmount;
            model.IsSpaceInAction = IsSpaceInAction;
            model.ActionFontSize = ActionFontSize;
            model.PotFontSize = PotFontSize;
            model.GroupFontSize = GroupFontSize;
            model.InfoFontSize = InfoFontSize;
            model.IsAllActionInOneRow = IsAllActionInOneRow;
            model.IsOneActionRoundInOneRow = IsOneActionRoundInOneRow;
            model.IsEveryActionInOneRow = IsEveryActionInOneRow;
            model.IsPotUnderBoardCards = IsPotUnderBoardCards;
            model.IsPotInScopes = IsPotInScopes;
            model.IsGroupAboveBoardCards = IsGroupAboveBoardCards;
            model.IsHerosActionBold = IsHerosActionBold;
            model.HerosActionFontSize = HerosActionFontSize;
            model.IsPotAboveBoardCards = IsPotAboveBoardCards;
            model.IsGroupUnderBoardCards = IsGroupUnderBoardCards;
            model.CardsAbbreviationForeground = CardsAbbreviationForeground;
            model.ShowBlindsLevelBeforeCards = ShowBlindsLevelBeforeCards;
            model.ShowAnte = ShowAnte;
            model.AutoReplay = AutoReplay;
            model.CardsWidth = CardsWidth;
            model.ShowEffStacksize = ShowEffStacksize;
            model.StacksizeFontSize = StacksizeFontSize;
            model.StraddleColor = StraddleColor;
            model.CardLeftMargin = CardLeftMargin;
            model.ActionLeftMargin = ActionLeftMargin;
            model.PreflopActionMinWidth = PreflopActionMinWidth;
            model.PotLeftMargin = PotLeftMargin;
            return model;
        }

        public string BackgroundColor { get => backgroundColor; set { backgroundColor = value; RaisePropertyChanged(nameof(BackgroundColor)); } }
        public string UtgColor { get => utgColor; set { utgColor = value; RaisePropertyChanged(nameof(UtgColor)); } }
        public string Utg1Color { get => utg1Color; set { utg1Color = value; RaisePropertyChanged(nameof(Utg1Color)); } }
        public string Utg2Color { get => utg2Color; set { utg2Color = value; RaisePropertyChanged(nameof(Utg2Color)); } }
        public string MpColor { get => mpColor; set { mpColor = value; RaisePropertyChanged(nameof(MpColor)); } }
        public string Mp1Color { get => mp1Color; set { mp1Color = value; RaisePropertyChanged(nameof(Mp1Color)); } }
        public string Mp2Color { get => mp2Color; set { mp2Color = value; RaisePropertyChanged(nameof(Mp2Color)); } }
        public string COColor { get => cOColor; set { cOColor = value; RaisePropertyChanged(nameof(COColor)); } }
        public string BtnColor { get => btnColor; set { btnColor = value; RaisePropertyChanged(nameof(BtnColor)); } }
        public string SBColor { get => sBColor; set { sBColor = value; RaisePropertyChanged(nameof(SBColor)); } }
        public string BBColor { get => bBColor; set { bBColor = value; RaisePropertyChanged(nameof(BBColor)); } }
        public string HeartsColor { get => heartsColor; set { heartsColor = value; RaisePropertyChanged(nameof(HeartsColor)); } }
        public string DiamondsColor { get => diamondsColor; set { diamondsColor = value; RaisePropertyChanged(nameof(DiamondsColor)); } }
        public string SpadesColor { get => spadesColor; set { spadesColor = value; RaisePropertyChanged(nameof(SpadesColor)); } }
        public string ClubsColor { get => clubsColor; set { clubsColor = value; RaisePropertyChanged(nameof(ClubsColor)); } }
        public string PotColor { get => potColor; set { potColor = value; RaisePropertyChanged(nameof(PotColor)); } }
        public string InfoColor { get => infoColor; set { infoColor = value; RaisePropertyChanged(nameof(InfoColor)); } }
        public string GroupColor { get => groupColor; set { groupColor = value; RaisePropertyChanged(nameof(GroupColor)); } }
        public bool AmountInDollars { get => amountInDollars; set { amountInDollars = value; RaisePropertyChanged(nameof(AmountInDollars)); } }
        public bool AmountInBB { get => amountInBB; set { amountInBB = value; RaisePropertyChanged(nameof(AmountInBB)); } }
        public bool ToNotShowAmount { get => toNotShowAmount; set { toNotShowAmount = value; RaisePropertyChanged(nameof(ToNotShowAmount)); } }
        public bool IsSpaceInAction { get => isSpaceInAction; set { isSpaceInAction = value; RaisePropertyChanged(nameof(IsSpaceInAction)); } }
        public double ActionFontSize { get => actionFontSize; set { actionFontSize = value; RaisePropertyChanged(nameof(ActionFontSize)); } }
        public double PotFontSize { get => potFontSize; set { potFontSize = value; RaisePropertyChanged(nameof(PotFontSize)); } }
        public double GroupFontSize { get => groupFontSize; set { groupFontSize = value; RaisePropertyChanged(nameof(GroupFontSize)); } }
        public double InfoFontSize { get => infoFontSize; set { infoFontSize = value; RaisePropertyChanged(nameof(InfoFontSize)); } }
        public bool IsAllActionInOneRow { get => isAllActionInOneRow; set { isAllActionInOneRow = value; RaisePropertyChanged(nameof(IsAllActionInOneRow)); } }
        public bool IsOneActionRoundInOneRow { get => isOneActionRoundInOneRow; set { isOneActionRoundInOneRow = value; RaisePropertyChanged(nameof(IsOneActionRoundInOneRow)); } }
        public bool IsEveryActionInOneRow { get => isEveryActionInOneRow; set { isEveryActionInOneRow = value; RaisePropertyChanged(nameof(IsEveryActionInOneRow)); } }
        public bool IsPotUnderBoardCards { get => isPotUnderBoardCards; set { isPotUnderBoardCards = value; RaisePropertyChanged(nameof(IsPotUnderBoardCards)); } }
        public bool IsPotInScopes { get => isPotInScopes; set { isPotInScopes = value; RaisePropertyChanged(nameof(IsPotInScopes)); } }
        public bool IsGroupAboveBoardCards { get => isGroupAboveBoardCards; set { isGroupAboveBoardCards = value; RaisePropertyChanged(nameof(IsGroupAboveBoardCards)); } }
        public bool IsHerosActionBold { get => isHerosActionBold; set { isHerosActionBold = value; RaisePropertyChanged(nameof(IsHerosActionBold)); } }
        public double HerosActionFontSize { get => herosActionFontSize; set { herosActionFontSize = value; RaisePropertyChanged(nameof(HerosActionFontSize)); } }
        public bool IsPotAboveBoardCards { get => isPotAboveBoardCards; set { isPotAboveBoardCards = value; RaisePropertyChanged(nameof(IsPotAboveBoardCards)); } }
        public bool IsGroupUnderBoardCards { get => isGroupUnderBoardCards; set { isGroupUnderBoardCards = value; RaisePropertyChanged(nameof(IsGroupUnderBoardCards)); } }
        public string CardsAbbreviationForeground { get => cardsAbbreviationForeground; set { cardsAbbreviationForeground = value; RaisePropertyChanged(nameof(CardsAbbreviationForeground)); } }
        public bool ShowBlindsLevelBeforeCards { get => showBlindsLevelBeforeCards; set { showBlindsLevelBeforeCards = value; RaisePropertyChanged(nameof(ShowBlindsLevelBeforeCards)); } }
        public bool ShowAnte { get => showAnte; set { showAnte = value; RaisePropertyChanged(nameof(ShowAnte)); } }
        public bool AutoReplay { get => autoReplay; set { autoReplay = value; RaisePropertyChanged(nameof(AutoReplay)); } }
        public double CardsWidth { get => cardsWidth; set { cardsWidth = value; RaisePropertyChanged(nameof(CardsWidth)); } }
        public bool ShowEffStacksize { get => showEffStacksize; set { showEffStacksize = value; RaisePropertyChanged(nameof(ShowEffStacksize)); } }
        public double StacksizeFontSize { get => stacksizeFontSize; set { stacksizeFontSize = value; RaisePropertyChanged(nameof(StacksizeFontSize)); } }
        public string StraddleColor { get => straddleColor; set { straddleColor = value; RaisePropertyChanged(nameof(StraddleColor)); } }
        public double CardLeftMargin { get => cardLeftMargin; set { cardLeftMargin = value; RaisePropertyChanged(nameof(CardLeftMargin)); } }
        public double ActionLeftMargin { get => actionLeftMargin; set { actionLeftMargin = value; RaisePropertyChanged(nameof(ActionLeftMargin)); } }
        public double PreflopActionMinWidth { get => preflopActionMinWidth; set { preflopActionMinWidth = value; RaisePropertyChanged(nameof(PreflopActionMinWidth)); } }
        public double PotLeftMargin { get => potLeftMargin; set { potLeftMargin = value; RaisePropertyChanged(nameof(PotLeftMargin)); } }
    }
}

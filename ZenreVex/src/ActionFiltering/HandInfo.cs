using System;
using System.Collections.Generic;
using System.Linq;
using App.Choices;

namespace ActionFiltering
{
    /// <summary>
    /// What a live hand is: its table settings, game number and date, its players, the hero and
    /// the table's button and pot as last seen.
    /// </summary>
    public class HandInfo
    {
        /// <summary>
        /// The button seat and the pots on the table.
        /// </summary>
        public class TableState
        {
            public int? ButtonSeat;
            public PotState Pot = new PotState();
        }

        /// <summary>
        /// The main pot and the side pots, in the order they were built.
        /// </summary>
        public class PotState
        {
            public List<double> Pots = new List<double>();

            public double GetTotalPotSize() => Pots.Sum();
        }

        public TableSettings VariantInfo = new TableSettings();
        public HandPlayers Players = new HandPlayers();
        public TableState Table = new TableState();

        private long _gameNumber;
        private DateTime _date;
        private bool _hasHero;
        private long _heroUuid;
        private string _heroShowId;


        public long GetGameNumber() => _gameNumber;
        public void SetGameNumber(long gameNumber) => _gameNumber = gameNumber;
        public void A(long gameNumber) => SetGameNumber(gameNumber);
        public void A(DateTime date) => SetDate(date);
        public void A(bool hasHero) => SetHasHero(hasHero);
        public void a(long heroUuid) => SetHeroUuid(heroUuid);
        public void a(string heroShowId) => _heroShowId = heroShowId;
        public void A(string heroNick) => SetHeroNick(heroNick);
        public int? A() => GetButtonNumber();
        public void A(int buttonSeat) => Table.ButtonSeat = buttonSeat;
        public bool E() => HasStraddle();

        /// <summary>
        /// An amount in the whole units the screened stacks are read in.
        /// </summary>
        public int A(double amount) => (int)Math.Round(amount);

        public DateTime GetDate() => _date;
        public void SetDate(DateTime date) => _date = date;

        public bool HasHero() => _hasHero;
        public void SetHasHero(bool hasHero) => _hasHero = hasHero;

        public long GetHeroUuid() => _heroUuid;
        public void SetHeroUuid(long heroUuid) => _heroUuid = heroUuid;

        public string GetHeroNick() => VariantInfo.HeroName;

        /// <summary>
        /// The hero's seat; null without a hero or when he sits at no seat of the hand.
        /// </summary>
        public int? GetMySeatNumber() => _hasHero ? Players.Players.FirstOrDefault(p => p.GetNick() == GetHeroNick())?.GetSeatNmb() : null;
        public void SetHeroNick(string heroNick) => VariantInfo.HeroName = heroNick;

        public int? GetButtonNumber() => Table.ButtonSeat;

        public GameTypeInfo GetGameType() => VariantInfo.GameType;

        public double? GetBigBlind() => VariantInfo.Blinds?.BigBlind;

        public bool HasStraddle() => VariantInfo.Blinds?.Straddles?.HasStraddle == true;

        public override string ToString() => $"#{_gameNumber} {VariantInfo}{(_hasHero ? " hero " + GetHeroNick() : "")}";
    }
}

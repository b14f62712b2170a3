using System.Collections.Generic;
using ZenreVex.Poker;

namespace ActionFiltering
{
    /// <summary>
    /// A player as the live hand remembers him: stack behind, chips in on this street, last action.
    /// </summary>
    public class HandPlayer
    {
        public PlayerInfo Info;
        public double Stack;
        public double StreetAmount;
        public ActionTypes? ActionType;
        public ActionTypes? ResultActionType;
        public bool HasActed;
        public bool IsFolded;
        public string Hand;

        public HandPlayer()
        {
        }

        public HandPlayer(PlayerInfo info)
        {
            Info = info;
        }

        public PlayerInfo hoz { get => Info; set => Info = value; }
        public double hpa { get => Stack; set => Stack = value; }
        public double hpb { get => StreetAmount; set => StreetAmount = value; }
        public ActionTypes? hpc { get => ActionType; set => ActionType = value; }
        public ActionTypes? hpd { get => ResultActionType; set => ResultActionType = value; }
        public ZenreVex.IPocketCards hpe => ZenreVex.Common.StringExtensions.TryParsePocketCards(Hand);

        public int GetSeatNmb() => Info.GetSeatNmb();
        public int a() => GetSeatNmb();
        public int GetSeatNumber() => GetSeatNmb();
        public double InitialStack => Info.InitialStack;
        public bool IsAllIn => Stack <= 1e-6;
        public bool IsInHand() => !IsFolded;
        public bool IsFold() => IsFolded;

        public override string ToString() => $"#{GetSeatNmb()} stack={Stack} in={StreetAmount} {ActionType}{(IsFolded ? " folded" : "")}";
    }
}

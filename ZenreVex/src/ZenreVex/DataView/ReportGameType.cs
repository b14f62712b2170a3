using System;
using Placeholders;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The game a cash hand was played in, as one row of the Results report: big blind, table
    /// size and format flags. Rows with equal values share a row.
    /// </summary>
    public class ReportGameType : IEquatable<ReportGameType>
    {
        public double BBAmount { get; set; }
        public int TableSize { get; set; }
        public bool IsNoLimit { get; set; }
        public bool IsPotLimit { get; set; }
        public bool IsLimit { get; set; }
        public bool IsZoom { get; set; }
        public bool IsCap { get; set; }

        public static ReportGameType FromHand(HandRecord hand)
        {
            return new ReportGameType
            {
                BBAmount = hand.BigBlind, TableSize = hand.MaxPlayers, IsZoom = hand.IsZoom, IsCap = hand.IsCap,
                IsNoLimit = !hand.IsPotLimit && !hand.IsLimit, IsPotLimit = hand.IsPotLimit, IsLimit = hand.IsLimit
            };
        }

        public bool Equals(ReportGameType other)
        {
            return other != null && BBAmount.Equals(other.BBAmount) && TableSize == other.TableSize && IsNoLimit == other.IsNoLimit
                   && IsPotLimit == other.IsPotLimit && IsLimit == other.IsLimit && IsZoom == other.IsZoom && IsCap == other.IsCap;
        }

        public override bool Equals(object obj) => Equals(obj as ReportGameType);

        public override int GetHashCode() => (BBAmount, TableSize, IsNoLimit, IsPotLimit, IsLimit, IsZoom, IsCap).GetHashCode();

        public override string ToString()
        {
            return $"{BBAmount} {(IsNoLimit ? "NL" : IsPotLimit ? "PL" : IsLimit ? "FL" : null)} {TableSize}-max{(IsZoom ? " Zoom" : null)}{(IsCap ? " Cap" : null)}";
        }
    }
}

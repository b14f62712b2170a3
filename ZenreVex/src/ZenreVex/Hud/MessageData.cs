/*
 * Holds message payloads for a player action, a dealt street with its new board cards, and a
 * seated player's details. The first two carry the IDynamicMessageData fields, and each class
 * overrides ToString to put its fields on one line of text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using dalbeRel;
using Newtonsoft.Json;

namespace ZenreVex.Hud
{
    public class ActionMessageData: IDynamicMessageData
    {
        public DynamicMessageTypes Type { get; set; }
        public long GameNumber { get; set; }
        public IntPtr TableHwnd { get; set; }
        public String OriginalMessage { get; set; }
        public String Nickname;
        public Poker.ActionTypes ActionType;
        public Double BetAmount;

        public override string ToString()
        {
            // Game number, table handle and nickname are separated by semicolons; the action type
            // and bet amount follow, separated by spaces.
            return $"{this.GameNumber};{this.TableHwnd};{this.Nickname} {this.ActionType} {this.BetAmount}";
        }
    }

    public class DealMessageData : IDynamicMessageData
    {
        public DynamicMessageTypes Type { get; set; }
        public long GameNumber { get; set; }
        public IntPtr TableHwnd { get; set; }
        public String OriginalMessage { get; set; }
        public Streets Street;

        /// <summary>
        /// Starts as an empty list, so a new instance can take cards without a null check.
        /// </summary>
        public List<Card> NewBoardCards = new List<Card>();

        public override string ToString()
        {
            // If the list is later set to null, the ?. skips AggregateToStr and nothing is printed
            // after the colon.
            return $"Deal, {this.GameNumber}, {this.TableHwnd}, {this.Street}:{this.NewBoardCards?.AggregateToStr(c => c.ToString())}";
        }
    }

    public class PlayerMessageData
    {
        public String Nickname;
        public int SeatNmb;
        public Poker.Positions Position;
        public double InitialStacksize;
        public bool IsSittingOut;

        public override string ToString()
        {
            // The text ", seating out" is added only for sitting-out players. Otherwise null is
            // concatenated, which adds nothing.
            return $"{Nickname}, {SeatNmb}, {InitialStacksize}, {Position}" + (IsSittingOut ? ", seating out" : null);
        }
    }
}

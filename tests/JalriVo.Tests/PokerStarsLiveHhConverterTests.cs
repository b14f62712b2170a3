using System.Globalization;
using System.Threading;
using JalriVo.HandHistoryConverter;
using JalriVo.LiveActions;
using Xunit;
using static JalriVo.Tests.LiveHandFixture;

namespace JalriVo.Tests
{
    public class PokerStarsLiveHhConverterTests
    {
        private static string Convert(string prefix = "LIVE") =>
            new PokerStarsLiveHhConverter(prefix).Convert(new LiveHandActions().Add(Messages())).ToString();

        [Fact]
        public void VerifiedHand_IsWrittenAsPokerStarsText()
        {
            var lines = Convert().Split('\n');

            Assert.Equal(new[]
            {
                "PokerStars Hand #1001:  Hold'em No Limit ($0.5/$1 USD) - 2024/03/05 14:07:09",
                "Table 'LIVE_Alpha' 6-max Seat #2 is the button",
                "Seat 2: Ann ($100 in chips)",
                "Seat 3: Bob ($80 in chips)",
                "Seat 4: Cid ($120.5 in chips)",
                "Seat 5: Dee ($60 in chips)",
                "Bob: posts small blind $0.5",
                "Cid: posts big blind $1",
                "*** HOLE CARDS ***",
                "Dealt to Cid [As Ks]",
                "Dee: folds",
                "Ann: raises $2 to $3",
                "Bob: folds",
                "Cid: calls $2",
                "*** FLOP *** [Ah Kd 7c]",
                "Cid: checks",
                "Ann: bets $4",
                "Cid: calls $4",
                "*** TURN *** [Ah Kd 7c] [2s]",
                "Cid: checks",
                "Ann: checks",
                "*** RIVER *** [Ah Kd 7c 2s] [9h]",
                "Cid: checks",
                "Ann: checks",
                "*** SHOW DOWN ***",
                "Cid: shows [As Ks]",
                "Ann: shows [Qh Qd]",
                "Cid collected $16.5 from pot",
                "*** SUMMARY ***",
                "Total pot $16.5 | Rake $0",
                "Board [Ah Kd 7c 2s 9h]",
                "Seat 2: Ann showed [Qh Qd]",
                "Seat 3: Bob folded",
                "Seat 4: Cid showed [As Ks] and won ($16.5)",
                "Seat 5: Dee folded",
            }, lines);
        }

        [Fact]
        public void Amounts_UseADecimalPoint_WhateverTheCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var text = Convert();

                Assert.Contains("Seat 4: Cid showed [As Ks] and won ($16.5)", text);
                Assert.DoesNotContain(",5", text);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void WithoutPrefix_TableNameIsWrittenAlone()
        {
            Assert.Contains("\nTable 'Alpha' 6-max", Convert(null));
        }
    }
}

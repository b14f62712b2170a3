/*
 * Supplies a fixed sample of notes in place of loading from disk, whatever player is asked for. It
 * parses an embedded hand history and returns notes holding one note attached to that hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using HandModels;

namespace ZenreVex.Database
{
    public class PlayerNotesSaveLoadTest : IItemLoader<NicknameRoom, PlayerNotes>
    {
        public PlayerNotes LoadItem(NicknameRoom player)
        {
            // The hand text is parsed again on every call. The first parsed player becomes both
            // the notes owner and the player the note's key is built from.
            HandRecord hand = HandRecord.Parse(@"PokerStars Hand #118257024210:  Hold'em No Limit (€1/€2 EUR) - 2014/07/02 16:05:17 ET
Table 'Williams II' 6-max Seat #1 is the button
Seat 1: Alpha85 (€252.28 in chips) 
Seat 2: Bravo Two (€376.42 in chips) 
Seat 3: charlie222 (€230.85 in chips) 
Seat 4: delta?FOUR? (€204.60 in chips) 
Seat 5: echofox (€207 in chips) 
Seat 6: golfhotel (€160 in chips) 
Bravo Two: posts small blind €1
charlie222: posts big blind €2
*** HOLE CARDS ***
delta?FOUR?: raises €2.20 to €4.20
echofox: folds 
golfhotel: calls €4.20
Alpha85: folds 
Bravo Two: folds 
charlie222: calls €2.20
*** FLOP *** [Jc Qs Kc]
charlie222: checks 
delta?FOUR?: bets €10.39
golfhotel: calls €10.39
charlie222: calls €10.39
*** TURN *** [Jc Qs Kc] [8c]
charlie222: checks 
Bravo Two leaves the table
indiajuliet joins the table at seat #2 
delta?FOUR?: checks 
golfhotel: bets €28
charlie222: calls €28
delta?FOUR?: folds 
*** RIVER *** [Jc Qs Kc 8c] [8h]
charlie222: checks 
golfhotel: bets €53
charlie222: calls €53
*** SHOW DOWN ***
golfhotel: shows [Tc 9c] (a flush, King high)
charlie222: shows [2c Ac] (a flush, Ace high)
charlie222 collected €204.62 from pot
*** SUMMARY ***
Total pot €206.77 | Rake €2.15 
Board [Jc Qs Kc 8c 8h]
Seat 1: Alpha85 (button) folded before Flop (didn't bet)
Seat 2: Bravo Two (small blind) folded before Flop
Seat 3: charlie222 (big blind) showed [2c Ac] and won (€204.62) with a flush, Ace high
Seat 4: delta?FOUR? folded on the Turn
Seat 5: echofox folded before Flop (didn't bet)
Seat 6: golfhotel showed [Tc 9c] and lost with a flush, King high", null, null, null, false);
            // The requested player is not used. The owner's nickname comes from the parsed hand
            // and its room is always PokerStars, while the note's key below takes the room from
            // hand.GetRoom().
            return new PlayerNotes()
            {
                Player = new NicknameRoom()
                {
                    Nickname = hand.Players.First().Nickname,
                    Room = Rooms.PokerStars
                },
                Notes = new List<Note>()
                {
                    new Note()
                    {
                        // DateWritten is the current time, so each call gives a new timestamp. The
                        // group Id and name are fixed, so every sample note falls in the same
                        // group.
                        DateWritten = DateTime.Now,
                        NoteBoxData = NotesHelper.CreateNoteBoxData("some note", hand, PlayerAliasKey.FromSinglePlayer(hand.Players.First().Nickname, hand.GetRoom())),
                        NoteGroupId = new Guid("ea6e3e62-4b6e-4a57-b052-8480043f08f4"),
                        NoteGroupName = "Preflop notes"
                    }
                }
            };
        }
    }
}

/*
 * Builds a protobuf-serializable summary of one street of a hand, with the street, pot, board
 * text, player count and a condensed action list. FromStreetData copies the snapshot fields and
 * then walks the actions in order. Each run of consecutive folds becomes one
 * MultipleFoldsActionHandPlotInfo at the place the run occurred, and every other action becomes
 * its own SingleActionHandPlotInfo.
 */
using System.Collections.Generic;
using System.Linq;
using dalbeRel;
using HandModels;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class StreetHandPlotInfo
    {
        [ProtoMember(1)] public Streets Street;

        [ProtoMember(2)] public double Pot;

        [ProtoMember(3)] public double PotInBb;

        [ProtoMember(4)] public string Board;

        [ProtoMember(5)] public int PlayersCount;

        [ProtoMember(6)] public List<IActionHandPlotInfo> Actions = new List<IActionHandPlotInfo>();

        public static StreetHandPlotInfo FromStreetData(StreetSnapshot streetData)
        {
            var response = new StreetHandPlotInfo
            {
                Street = streetData.Street,
                Pot = streetData.Pot,
                PotInBb = streetData.Stack,
                PlayersCount = streetData.SeatNumber + streetData.Position,
                Board = streetData.Board?.Abbreviation
            };

            // foldCounter and foldActions track the current unbroken run of folds.
            var foldCounter = 0;
            var foldActions = new List<ActionInHand>();
            foreach (var action in streetData.Actions)
            {
                if (action.Type == ZenreVex.Poker.ActionTypes.Fold)
                {
                    foldCounter++;
                    foldActions.Add(action);
                }
                else
                {
                    // Pending folds are emitted before the non-fold action so the original order
                    // holds: Fold, Fold, Call gives a two-fold group followed by Call.
                    if (foldCounter > 0)
                    {
                        response.Actions.Add(new MultipleFoldsActionHandPlotInfo
                        {
                            FoldsCount = foldCounter,
                            FoldActions = foldActions.Select(h => SingleActionHandPlotInfo.FromActionInHand(h)).ToList()
                        });
                        // ToList above has already copied the folds into the group, so clearing
                        // starts the next run without emptying the stored list; foldCounter is
                        // reset below.
                        foldActions.Clear();
                    }

                    response.Actions.Add(SingleActionHandPlotInfo.FromActionInHand(action));
                    foldCounter = 0;
                }
            }

            // A run of folds that ends the street has no later action to emit it, so it is added
            // here.
            if (foldCounter > 0)
            {
                response.Actions.Add(new MultipleFoldsActionHandPlotInfo
                {
                    FoldsCount = foldCounter,
                    FoldActions = foldActions.Select(a => SingleActionHandPlotInfo.FromActionInHand(a)).ToList()
                });
            }

            return response;
        }
    }
}

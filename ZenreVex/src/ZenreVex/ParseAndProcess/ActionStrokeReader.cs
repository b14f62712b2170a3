/*
 * Turns one player's action line into an ActionParsedData that carries that player's nickname. The
 * constructor sets up the reader and an empty action, and ReadActionType then reads the next word
 * as the action verb. It returns the same instance, so calls can be chained.
 */
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class ActionStrokeReader
    {
        public readonly PlayerParsedData Player;

        public StringReader Reader { get; }

        public ActionParsedData Action;

        public ActionStrokeReader(PlayerParsedData player, string stroke)
        {
            Player = player;
            Reader = new StringReader(stroke);
            Action = new ActionParsedData {Nickname = player.Nickname};
        }

        public ActionStrokeReader(PlayerParsedData player, StringReader reader)
        {
            Player = player;
            Reader = reader;
            Action = new ActionParsedData {Nickname = player.Nickname};
        }

        /// <summary>
        /// Reads exactly one word. The singular and third-person forms of each verb give the same
        /// type. Any other word leaves Action.Type unset, and ReadAction in the parser returns null
        /// for such lines.
        /// </summary>
        public ActionStrokeReader ReadActionType()
        {
            var type = Reader.ReadWord();
            switch (type)
            {
                case "raise":
                case "raises":
                    Action.Type = ActionTypes.Raise;
                    break;
                case "call":
                case "calls":
                    Action.Type = ActionTypes.Call;
                    break;
                case "fold":
                case "folds":
                    Action.Type = ActionTypes.Fold;
                    break;
                case "bet":
                case "bets":
                    Action.Type = ActionTypes.Bet;
                    break;
                case "check":
                case "checks":
                    Action.Type = ActionTypes.Check;
                    break;
            }

            return this;
        }
    }
}

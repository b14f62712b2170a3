/*
 * Groups the parsed actions of one street with the board, and stamps each added action with this
 * object's street.
 */
using dalbeRel;
using System.Collections.Generic;
using System.Windows;
using ProtoBuf;

namespace ZenreVex.ParseAndProcess
{
    public class StreetParsedData
    {
        Streets _street;
        Board _board;

        public Streets Street { get => _street; set => _street = value; }
        public Board Board { get => _board; set => _board = value; }
        public Card BoardStreetCard
        {
            get
            {
                // Null when no Board is set; otherwise the board supplies the card for the current
                // Street.
                return Board?.GetTurnRiverCard(Street);
            }
        }

        public List<ActionParsedData> Actions = new List<ActionParsedData>();

        public StreetParsedData()
        {

        }

        public StreetParsedData(Streets street, Board board, List<ActionParsedData> actions)
        {
            this.Street = street;
            this.Board = board;
            // A null list keeps the empty default, so Actions is never null after construction.
            if (actions != null) { this.Actions = actions; }
        }

        public void AddAction(ActionParsedData action)
        {
            // Overwrites the action's street; changing Street later does not update actions
            // already added.
            action.Street = Street;
            Actions.Add(action);
        }
    }

}

/*
 * Lets the user pick a player. It loads all players from PlayersRepository and wraps each nickname
 * and room in a searchable item. It then shows the search dialog with size limits and turns the
 * chosen item back into a NicknameRoom, or null when the dialog returns nothing.
 */
using App.Choices;
using Common;
using ZenreVex.Database;
using ZenreVex.Poker;
using ZenreVex.Properties;
using System;
using System.Linq;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchPlayerService
    {
        private class PlayerSearchItem : ISearchableItem
        {
            public string Nickname;
            public Rooms Room;

            private bool hitsSearchCriteria;
            private int searchPriority;

            public NicknameRoom ToNicknameRoom()
            {
                return new NicknameRoom() { Nickname = Nickname, Room = Room };
            }

            /// <summary>
            /// Only the nickname is matched; the room takes no part in the search.
            /// </summary>
            public string SearchableText => Nickname;
            public bool HitsSearchCriteria { get => hitsSearchCriteria; set => hitsSearchCriteria = value; }
            public int SearchPriority { get => searchPriority; set => searchPriority = value; }

            public override string ToString()
            {
                // Display text is the nickname followed by the room's abbreviation in parentheses.
                return Nickname + " (" + RoomAttributeExtensions.GetAbbreviation(Room) + ")";
            }
        }

        public static NicknameRoom? ShowSearchPlayerDialog()
        {
            var playerHandsDatas = Workflow.Get<PlayersRepository>().GetAllPlayers();

            var snrs = playerHandsDatas.Select(x => new PlayerSearchItem() { Nickname = x.Player.Nickname, Room = x.Player.Room });

            // The watermark joins the localized "Search" word, the lower-cased "Player" word and
            // "...".
            var p = SearchDialogService<PlayerSearchItem>.ShowSearchDialog(
                Properties.Common.Search + " " + Properties.Poker.Player.ToLower() + "...", snrs,
                (wnd) =>
                {
                    // Window height is kept between 300 and 700, with a minimum width of 350.
                    wnd.MinHeight = 300;
                    wnd.MaxHeight = 700;
                    wnd.MinWidth = 350;
                });

            return p?.ToNicknameRoom();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common.RoomsDialog
{
    /// <summary>
    /// Chooses a set of rooms: each room is switched on or off through the indexer (bound as [PokerStars] …).
    /// WasSelectionChanged tells whether the user changed the set given at construction.
    /// </summary>
    public class RoomsDialogViewModel : ViewModelBase<List<Rooms>>
    {
        private HashSet<Rooms> selectedRooms;

        public RoomsDialogViewModel(List<Rooms> model) : base(model)
        {
        }

        public bool WasSelectionChanged { get; private set; }

        public override void SetModel(List<Rooms> model)
        {
            selectedRooms = new HashSet<Rooms>(model);
        }

        public override List<Rooms> GetModel(List<Rooms> model)
        {
            return RoomsHelper.AllRooms.Where(selectedRooms.Contains).ToList();
        }

        public bool this[Rooms room]
        {
            get => selectedRooms.Contains(room);
            set
            {
                if (value ? selectedRooms.Add(room) : selectedRooms.Remove(room))
                {
                    WasSelectionChanged = true;
                    RaisePropertyChanged("Item[]");
                }
            }
        }
    }
}

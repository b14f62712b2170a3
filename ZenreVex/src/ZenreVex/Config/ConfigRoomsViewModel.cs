using System.Collections.Generic;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// Edits the per-room options. The list is copied, so edits stay off the stored settings
    /// until GetModel writes them back.
    /// </summary>
    public class ConfigRoomsViewModel : ConfigViewModelBase<ConfigRooms>
    {
        private List<RoomOptions> roomsOptions;

        public ConfigRoomsViewModel(ConfigRooms model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        public override void SetModel(ConfigRooms model)
        {
            RoomsOptions = new List<RoomOptions>(model.RoomsOptions);
        }

        public override ConfigRooms GetModel(ConfigRooms model)
        {
            model.RoomsOptions = new List<RoomOptions>(RoomsOptions);
            return model;
        }

        public List<RoomOptions> RoomsOptions { get => roomsOptions; set { roomsOptions = value; RaisePropertyChanged(nameof(RoomsOptions)); } }
    }
}

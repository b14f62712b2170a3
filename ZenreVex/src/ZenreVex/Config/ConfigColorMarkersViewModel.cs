/*
 * Adapts the color marker config for editing: SetModel wraps the model's marker list in a
 * ListViewModel of ColorMarkerViewModel items, and GetModel writes the list's models back into the
 * given config and returns that same instance.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Config
{
    public class ConfigColorMarkersViewModel: ConfigViewModelBase<ConfigColorMarkers>
    {
        private ListViewModel<Model.ColorMarker, ColorMarkerViewModel> colorMarkers;

        public ConfigColorMarkersViewModel(ConfigColorMarkers model, bool setModel = true, object parent = null) : base(model, setModel, parent) { }

        /// <summary>
        /// Each call builds a new list with its own UndoRedoManager, so undo history does not carry
        /// over between loads.
        /// </summary>
        public override void SetModel(ConfigColorMarkers model) =>
            ColorMarkers = new ListViewModel<Model.ColorMarker, ColorMarkerViewModel>(model.ColorMarkers, new UndoRedoManager(), h => new ColorMarkerViewModel(h, true, null));

        public override ConfigColorMarkers GetModel(ConfigColorMarkers model)
        {
            model.ColorMarkers = ColorMarkers.GetModel();
            return model;
        }

        public ListViewModel<Model.ColorMarker, ColorMarkerViewModel> ColorMarkers { get => colorMarkers; set { colorMarkers = value; RaisePropertyChanged(nameof(ColorMarkers)); } }
    }
}

/*
 * Supplies the drag payload for a preflop diagram using the size last recorded in
 * ConfigPreflopDiagram. Width and height start as NaN, and neither the page item nor the diagram
 * options get an Id here. The diagram and page item view models receive null for their extra
 * arguments.
 */
using System;
using System.Windows;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor.AddItemsToolbar
{
    public class AddPreflopDiagramButtonViewModel : AddItemButtonViewModel
    {
        public override object GetDragData()
        {
            return new PreflopDiagramPageItemViewModel(
                new StatPageItem
                {
                    Bounds = new Rect(0, 0, double.NaN, double.NaN) // note, not set item Id
                },
                new PreflopDiagramViewModel(
                    new PreflopDiagramOptions()// note, not set diagram Id
                    {
                        SizeId = ConfigPreflopDiagram.Instance.LastCreatedDiagramSizeId
                    }, null, UndoRedoManager), UndoRedoManager, null);
        }

        public AddPreflopDiagramButtonViewModel(Func<UndoRedoManager> getUndoRedoManager) :
            base(getUndoRedoManager)
        { }
    }
}

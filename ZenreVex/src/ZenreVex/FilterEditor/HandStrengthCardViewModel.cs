using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// A hand strength card in the filter editor: its cells, operators and nested cards, in order.
    /// TreeLevel is the card's height (0 for a card holding no cards), so an inner card is
    /// indented by the root's level minus its own.
    /// </summary>
    public class HandStrengthCardViewModel : ViewModelBase<HandStrengthCard>
    {
        private readonly UndoRedoManager undoRedoManager;
        private int treeLevel;

        public HandStrengthCardViewModel(HandStrengthCard model, UndoRedoManager undoRedoManager, HandStrengthCardViewModel parentCard)
            : base(model, false, parentCard)
        {
            this.undoRedoManager = undoRedoManager;
            SetModel(model);
        }

        public ObservableCollection<ViewModelBase> Items { get; } = new ObservableCollection<ViewModelBase>();

        public int TreeLevel { get => treeLevel; set { treeLevel = value; RaisePropertyChanged(); } }

        public override void SetModel(HandStrengthCard model)
        {
            base.SetModel(model);
            Items.Clear();
            foreach (var item in model.Items)
            {
                switch (item)
                {
                    case HandStrengthCardCell cell:
                        Items.Add(new HandStrengthCardCellViewModel(cell, undoRedoManager, this));
                        break;
                    case HandStrengthCardOperator op:
                        Items.Add(new HandStrengthCardOperatorViewModel(op, undoRedoManager, this));
                        break;
                    case HandStrengthCard card:
                        Items.Add(new HandStrengthCardViewModel(card, undoRedoManager, this));
                        break;
                }
            }
        }

        public override HandStrengthCard GetModel(HandStrengthCard model)
        {
            model.Items = Items.Select(item => (ProtoObject)item.GetModelBase()).ToList();
            return model;
        }

        /// <summary>
        /// This card and every card nested in it.
        /// </summary>
        public IEnumerable<HandStrengthCardViewModel> GetAllCards()
        {
            yield return this;
            foreach (var card in Items.OfType<HandStrengthCardViewModel>().SelectMany(c => c.GetAllCards()))
                yield return card;
        }

        /// <summary>
        /// Sets TreeLevel of this card and of the cards in it.
        /// </summary>
        public void UpdateChildTreeLevels()
        {
            var cards = Items.OfType<HandStrengthCardViewModel>().ToList();
            cards.ForEach(card => card.UpdateChildTreeLevels());
            TreeLevel = cards.Count == 0 ? 0 : cards.Max(card => card.TreeLevel) + 1;
        }
    }
}

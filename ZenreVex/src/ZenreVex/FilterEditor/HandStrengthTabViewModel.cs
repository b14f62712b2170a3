using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Hand strength tab of a filter: the expression of hand value and board conditions.
    /// </summary>
    public class HandStrengthTabViewModel : ViewModelBase<Filter>, IUndoRedoScope, ISelectable
    {
        public event Action<HandStrengthTabViewModel> Selected = x => { };

        private bool isSelected;
        private HandStrengthExpressionPanelViewModel expressionPanel;

        public HandStrengthTabViewModel(Filter model, UndoRedoManager undoRedoManager, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;
            if (setModel)
                SetModel(model);
        }

        public UndoRedoManager UndoRedoManager { get; set; }

        public HandStrengthExpressionPanelViewModel ExpressionPanel { get => expressionPanel; set { expressionPanel = value; RaisePropertyChanged(); } }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                var isNewValue = isSelected != value;
                isSelected = value;
                // Selected fires only on a change to true.
                if (isNewValue && value) Selected(this);
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public override void SetModel(Filter model)
        {
            base.SetModel(model);
            ExpressionPanel = new HandStrengthExpressionPanelViewModel(model.HandStregth.Card, UndoRedoManager, this);
        }

        public override Filter GetModel(Filter model)
        {
            model.HandStregth.Card = ExpressionPanel.GetModel(new HandStrengthCard());
            return model;
        }
    }
}

/*
 * Holds the operator that joins hand-strength cells, offering And and Or as choices. SetModel
 * copies the model's Operator into SelectedOperator and GetModel writes it back into the given
 * model. Unlike the cell, it hands the setModel flag straight to the base class.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using h2ncoreNet;

namespace ZenreVex.FilterEditor
{
    public class HandStrengthCardOperatorViewModel : ViewModelBase<HandStrengthCardOperator>, Common.ISelectable
    {
        public HandStrengthCardOperatorViewModel(HandStrengthCardOperator model, UndoRedoManager undoRedoManager, object parent, bool setModel = true) : base(model, setModel, parent)
        {
            _undoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// Reads model.Operator directly, so the model must not be null.
        /// </summary>
        public override void SetModel(HandStrengthCardOperator model)
        {
            SelectedOperator = model.Operator;
        }

        public override HandStrengthCardOperator GetModel(HandStrengthCardOperator model)
        {
            model.Operator = SelectedOperator;
            return model;
        }

        public HandStrengthOperators SelectedOperator
        {
            get => _selectedOperator;
            set
            {
                _selectedOperator = value;
                RaisePropertyChanged(nameof(SelectedOperator));
            }
        }

        public List<HandStrengthOperators> AvailableOperators
        {
            get => _availableOperators;
            set
            {
                _availableOperators = value;
                RaisePropertyChanged(nameof(AvailableOperators));
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set and publishes no aggregator event, unlike the cell's
        /// IsSelected.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
        private readonly UndoRedoManager _undoRedoManager;
        private HandStrengthOperators _selectedOperator;
        /// <summary>
        /// The choice list starts with exactly And and Or.
        /// </summary>
        private List<HandStrengthOperators> _availableOperators = new List<HandStrengthOperators> { HandStrengthOperators.And, HandStrengthOperators.Or };
        private bool _isSelected;
    }
}

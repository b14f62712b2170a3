using Common;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a BorderOptions: width, colour and which sides are drawn.
    /// </summary>
    public class BorderOptionsViewModel : ViewModelBase<BorderOptions>, IHasChangedEvent<BorderOptionsViewModel>
    {
        public event Action<BorderOptionsViewModel> Changed;

        private double edgeValue;
        private string borderBrush;
        private BorderTypes borderType;

        public BorderOptionsViewModel(BorderOptions model) : base(model)
        {
        }

        public double EdgeValue { get => edgeValue; set { edgeValue = value; RaisePropertyChanged(); } }

        public string BorderBrush { get => borderBrush; set { borderBrush = value; RaisePropertyChanged(); } }

        public BorderTypes BorderType { get => borderType; set { borderType = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Every edited property also raises Changed, so holders (templates, editors) can save.
        /// </summary>
        public override void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.RaisePropertyChanged(propertyName);
            Changed?.Invoke(this);
        }

        public override void SetModel(BorderOptions model)
        {
            base.SetModel(model);
            EdgeValue = model.EdgeValue;
            BorderBrush = model.Brush;
            BorderType = model.BorderType;
        }

        public override BorderOptions GetModel(BorderOptions model)
        {
            model = model ?? new BorderOptions();
            model.EdgeValue = EdgeValue;
            model.Brush = BorderBrush;
            model.BorderType = BorderType;
            return model;
        }
    }
}

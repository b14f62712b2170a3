using Common;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits a FontOptions: size, colour, bold, underline.
    /// </summary>
    public class FontOptionsViewModel : ViewModelBase<FontOptions>, IHasChangedEvent<FontOptionsViewModel>
    {
        public event Action<FontOptionsViewModel> Changed;

        private double fontSize;
        private string foreground;
        private bool isBold;
        private bool isUnderlined;
        private double underlineOffset;
        private double underlineOpacity;

        public FontOptionsViewModel(FontOptions model) : base(model)
        {
        }

        public double FontSize { get => fontSize; set { fontSize = value; RaisePropertyChanged(); } }

        public string Foreground { get => foreground; set { foreground = value; RaisePropertyChanged(); } }

        public bool IsBold { get => isBold; set { isBold = value; RaisePropertyChanged(); } }

        public bool IsUnderlined { get => isUnderlined; set { isUnderlined = value; RaisePropertyChanged(); } }

        public double UnderlineOffset { get => underlineOffset; set { underlineOffset = value; RaisePropertyChanged(); } }

        public double UnderlineOpacity { get => underlineOpacity; set { underlineOpacity = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Every edited property also raises Changed, so holders (templates, editors) can save.
        /// </summary>
        public override void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.RaisePropertyChanged(propertyName);
            Changed?.Invoke(this);
        }

        public override void SetModel(FontOptions model)
        {
            base.SetModel(model);
            FontSize = model.FontSize;
            Foreground = model.Foreground;
            IsBold = model.IsBold;
            IsUnderlined = model.IsUnderlined;
            UnderlineOffset = model.UnderlineOffset;
            UnderlineOpacity = model.UnderlineOpacity;
        }

        public override FontOptions GetModel(FontOptions model)
        {
            model = model ?? new FontOptions();
            model.FontSize = FontSize;
            model.Foreground = Foreground;
            model.IsBold = IsBold;
            model.IsUnderlined = IsUnderlined;
            model.UnderlineOffset = UnderlineOffset;
            model.UnderlineOpacity = UnderlineOpacity;
            return model;
        }
    }
}

/*
 * WPF user control that loads its XAML layout and exposes three boolean dependency properties,
 * IsFlop, IsTurn and IsRiver, each defaulting to false, so bindings or styles can set them.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for HandValueFlagsView.xaml
    /// </summary>
    public partial class HandValueFlagsView : UserControl
    {
        public HandValueFlagsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registration with the WPF property system lets this be a binding target; the CLR wrapper
        /// must only forward to GetValue and SetValue, because bindings bypass it.
        /// </summary>
        public static readonly DependencyProperty IsRiverProperty = DependencyProperty.Register(nameof(IsRiver), typeof(bool), typeof(HandValueFlagsView), new PropertyMetadata(false));
        public bool IsRiver { get => (bool)GetValue(IsRiverProperty); set => SetValue(IsRiverProperty, value); }


        public static readonly DependencyProperty IsTurnProperty = DependencyProperty.Register(nameof(IsTurn), typeof(bool), typeof(HandValueFlagsView), new PropertyMetadata(false));
        public bool IsTurn { get => (bool)GetValue(IsTurnProperty); set => SetValue(IsTurnProperty, value); }


        public static readonly DependencyProperty IsFlopProperty = DependencyProperty.Register(nameof(IsFlop), typeof(bool), typeof(HandValueFlagsView), new PropertyMetadata(false));
        public bool IsFlop { get => (bool)GetValue(IsFlopProperty); set => SetValue(IsFlopProperty, value); }
    }
}

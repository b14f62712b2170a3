/*
 * WPF user control whose constructor only loads its XAML-defined content and layout.
 */
using System.Windows.Controls;
using System.Windows;

namespace ZenreVex.Model
{
  public partial class HandStrengthDescriptionView : UserControl
  {
    public HandStrengthDescriptionView()
    {
      InitializeComponent();
    }
  }
}

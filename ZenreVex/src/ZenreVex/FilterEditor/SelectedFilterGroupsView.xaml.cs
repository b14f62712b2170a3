/*
 * A WPF user control whose XAML-bindable Title and ItemsToAdd values live in dependency
 * properties, with the CLR properties only forwarding to GetValue and SetValue.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Interaction logic for SelectedFilterGroupsView.xaml
	/// </summary>
	public partial class SelectedFilterGroupsView : UserControl
	{
		public SelectedFilterGroupsView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Bindings set the dependency property directly and skip this setter, so extra logic
		/// belongs in property metadata callbacks.
		/// </summary>
		public string Title
		{
			get => (string)this.GetValue(TitleProperty);
			set => this.SetValue(TitleProperty, value);
		}

		public IList ItemsToAdd
		{
			get => (IList)this.GetValue(ItemsToAddProperty);
			set => this.SetValue(ItemsToAddProperty, value);
		}

		/// <summary>
		/// Both default to null until set or bound.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SelectedFilterGroupsView), new PropertyMetadata(null));
		public static readonly DependencyProperty ItemsToAddProperty = DependencyProperty.Register("ItemsToAdd", typeof(IList), typeof(SelectedFilterGroupsView), new PropertyMetadata(null));
	}
}

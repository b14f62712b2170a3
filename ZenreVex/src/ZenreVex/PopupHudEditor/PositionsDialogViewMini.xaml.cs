namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Interaction logic for PositionsDialogViewMini.xaml
	/// </summary>
	public partial class PositionsDialogViewMini
	{
		/// <summary>
		/// InitializeComponent loads the markup; with no children declared, this compact dialog
		/// shows nothing.
		/// </summary>
		public PositionsDialogViewMini()
		{
			this.InitializeComponent();
		}
	}
}

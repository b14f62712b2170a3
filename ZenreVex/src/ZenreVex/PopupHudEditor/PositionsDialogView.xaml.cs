namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Interaction logic for PositionsDialogView.xaml
	/// </summary>
	public partial class PositionsDialogView
	{
		/// <summary>
		/// InitializeComponent loads the markup, which declares no children, so the dialog renders
		/// empty.
		/// </summary>
		public PositionsDialogView()
		{
			this.InitializeComponent();
		}
	}
}

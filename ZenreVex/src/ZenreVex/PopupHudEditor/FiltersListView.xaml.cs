namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Interaction logic for FiltersListView.xaml
	/// </summary>
	public partial class FiltersListView
	{
		#region ====================== Actions ==========================

		/// <summary>
		/// InitializeComponent must run before any code touches named elements; the markup here
		/// declares none, so the control stays empty.
		/// </summary>
		public FiltersListView()
		{
			this.InitializeComponent();        
		}

		#endregion
	}
}

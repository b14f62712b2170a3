namespace ZenreVex.DataView.Controls
{
	public class HandViewOptions
	{
		/// <summary>
		/// For right hand list in replayer
		/// </summary>
		public bool AssignReplayer { get; set; } = true;

		public bool DisplayDatePlayed { get; set; } = true;
	}
}

using System.Drawing;
using HandFrameBuilding;
using Placeholders;

namespace Screening
{
	/// <summary>
	/// Where a TableContext hands on what it screened at its table: hands as they go, completed
	/// hands, a new table size and the table going back to the lobby.
	/// </summary>
	public abstract class TableProxyBase
	{
		public abstract void HandleLiveHand(LiveHandReceivedArgs args);

		public abstract void HandleCompletedHand(CompletedHandArgs args);

		public abstract void OnTableResolutionChanged(Size size);

		public abstract void HandleTableClosed(TableContext context);

		public void OnHandUpdated(LiveHandReceivedArgs args) => HandleLiveHand(args);

		public void OnHandCompleted(CompletedHandArgs args) => HandleCompletedHand(args);

		public void OnTableSizeChanged(Size size) => OnTableResolutionChanged(size);

		/// <summary>
		/// The table is back in the lobby: its hand is over and the HUD of the table closes.
		/// </summary>
		public void OnLobbyOpened(TableContext context) => HandleTableClosed(context);
	}
}

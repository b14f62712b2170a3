using ActionFiltering;
using HandFrameBuilding;
using Placeholders;

namespace App.Hud.Display
{
	/// <summary>
	/// Rebuilds the hand a screen of the next hand follows: a copy of the tracked hand whose players
	/// end with the stacks the screen shows at their seats. A seat the screen shows no stack for
	/// keeps the stack the hand has.
	/// </summary>
	public static class StacksizeHandBuilder
	{
		public static HandState Build(HandStacksizeState stacksizeState, PartialHandFrame handFrame, HandState hand, TableContext tableContext)
		{
			HandState previousHand = hand.Clone(false);
			foreach (HandPlayer player in previousHand.Players.Items)
			{
				double? stack = stacksizeState.GetSeatStack(player.GetSeatNmb()) ?? handFrame.Seats.GetSeat(player.GetSeatNmb())?.Stack;
				if (stack.HasValue)
				{
					player.Stacksize = stack;
				}
			}
			tableContext.Logger?.LogVerbose($"Hand #{previousHand.Info.GetGameNumber()} rebuilt from the stacks of the next hand");
			return previousHand;
		}
	}
}

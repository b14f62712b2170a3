using System.Collections.Generic;
using App.Choices;
using HandFrameBuilding;

namespace ZenreVex.HandScreening
{
	/// <summary>
	/// Holds every state seen for one game, in the order they were added.
	/// </summary>
	public class PmScStatesSet
	{
		public List<TableStatePacket> States = new List<TableStatePacket>();

		public void Add(TableStatePacket state)
		{
			States.Add(state);
		}

		/// <summary>
		/// Возвращает true, если в наборе есть хоть одно состояние с
		/// нулевыми стеками у игрока с заданным playerIdInfo
		/// </summary>
		public bool ContainsZeroStacksizeState(PlayerId playerIdInfo)
		{
			foreach (TableStatePacket state in States)
			{
				SeatState singleState = state.Players.GetValue(playerIdInfo);
				// Missing seats and unknown stacks are skipped, so an unknown stack never counts
				// as zero.
				if (singleState == null || singleState.StackSize == null)
					continue;

				if (singleState.StackSize.Current() == 0)
					return true;
			}

			return false;
		}
	}
}

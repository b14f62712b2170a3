using System.Collections.Generic;
using Common;
using ZenreVex.HandScreening;

namespace HandFrameBuilding
{
	/// <summary>
	/// Groups table states by game number.
	/// </summary>
	public class StatesStore
	{
		Dictionary<long, PmScStatesSet> dictionary = new Dictionary<long, PmScStatesSet>();

		public void AddState(TableStatePacket state)
		{
			// States without a game number, or with 0, cannot be grouped and are dropped.
			if (state.GameNumber == null || state.GameNumber.Current() == 0)
				return;

			if (dictionary.TryGetValue(state.GameNumber.Current(), out PmScStatesSet statesSet))
				statesSet.Add(state);
			else
				dictionary.Add(state.GameNumber.Current(), new PmScStatesSet { States = new List<TableStatePacket> { state } });
		}

		public void RemoveState(long gameNumber)
		{
			dictionary.RemoveIfExists(gameNumber);
		}

		public PmScStatesSet GetStates(long gameNumber)
		{
			return dictionary.GetValue(gameNumber);
		}
	}
}

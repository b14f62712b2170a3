using System.Collections.Generic;

namespace HandFrameBuilding
{
	/// <summary>
	/// A reader whose pointer a ReversibleScope can capture and rewind; the scopes open on it are
	/// kept in ReversibleOperations.
	/// </summary>
	public interface IReversibleReader
	{
		int Pointer { get; set; }

		List<ReversibleScope> ReversibleOperations { get; }
	}
}

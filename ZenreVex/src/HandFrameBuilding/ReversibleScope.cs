using System;
using Common;
using ZenreVex.HandScreening;

namespace HandFrameBuilding
{
	/// <summary>
	/// Captures the pointer when created. Dispose only unregisters the scope; it does not rewind,
	/// so callers call Rewind explicitly on failure.
	/// </summary>
	public sealed class ReversibleScope : IDisposable
	{
		readonly IReversibleReader stream;
		readonly int operationStartPosition;
			
		public ReversibleScope(IReversibleReader stream)
		{
			this.stream = stream;
			operationStartPosition = stream.Pointer;
			
			stream.ReversibleOperations.Add(this);
		}

		public void Rewind()
		{
			stream.Pointer = operationStartPosition;
		}
		
		public void Dispose()
		{
			stream.ReversibleOperations.RemoveIfExists(this);
		}
	}
}

/*
 * Long operation contract: stop it, observe completion, and query progress text and percentage.
 */
using System;

namespace Common {
	public interface IStopableOperation {
		void Stop();
		event EventHandler Completed;
		string GetProgressDescription();
		double GetProgressPercents();
	}
}

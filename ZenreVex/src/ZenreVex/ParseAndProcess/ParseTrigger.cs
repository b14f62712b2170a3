/*
 * Wraps a condition and a callback so the callback runs at most once: after the first true check,
 * Check returns false without evaluating the condition again.
 */
using System;

namespace ZenreVex.ParseAndProcess
{
	public class ParseTrigger : IParseTrigger
	{
		private readonly Func<bool> _check;
		private readonly Action _onTriggered;
		private bool _triggered;

		public ParseTrigger(Func<bool> check, Action onTriggered)
		{
			_check = check;
			_onTriggered = onTriggered;
		}

		public bool Check()
		{
			if (_triggered)
			{
				return false;
			}

			if (_check())
			{
				_triggered = true;
				_onTriggered();
				return true;
			}

			return false;
		}
	}
}

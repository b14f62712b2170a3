/*
 * Matches a trigger string one character per OnReaded call and runs the action the first time the
 * whole string has been seen in sequence. After that every call returns false. StateLength counts
 * the characters matched so far, and ClearState resets it.
 */
using System;

namespace ZenreVex.ParseAndProcess
{
	public class StringReaderTrigger
	{
		public int StateLength;
		public string TriggerString;
		public char FirstChar;
		public Action Action;
		public bool _isInInitialState = true;
		private bool _isTriggered;

		public StringReaderTrigger(string triggerStr, Action action)
		{
			Action = action;
			TriggerString = triggerStr;
			// An empty trigger string throws here because index 0 is read.
			FirstChar = triggerStr[0];
		}

		/// <returns>True if triggered and no need to trigger it again, False otherwise</returns>
		public bool OnReaded(char c)
		{
			if (_isInInitialState)
			{
				if (FirstChar == c)
				{
					if (_isTriggered)
					{
						return false;
					}

					if (TriggerString.Length == 1)
					{
						_isTriggered = true;
						_isInInitialState = false;
						Action();

						return true;
					}

					StateLength++;
					_isInInitialState = false;

					return false;
				}

				return false;
			}

			if (_isTriggered)
			{
				return false;
			}

			if (TriggerString[StateLength] == c)
			{
				StateLength++;
				if (StateLength == TriggerString.Length)
				{
					_isTriggered = true;
					Action();

					return true;
				}

				_isInInitialState = false;

				return false;
			}

			// A mismatch resets the count without testing the current character as a new start.
			// With trigger "aab", the input "aaab" never fires.
			StateLength = 0;

			return false;
		}

		public void ClearState()
		{
			StateLength = 0;
		}
	}
}

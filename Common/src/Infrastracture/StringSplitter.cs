/*
 * Splits a string on one separator into a buffer sized at construction, passing each piece through
 * RemoveStrokeEndings. Every Split overwrites that same array, and more pieces than bufferSize
 * throw.
 */
using System;

namespace Common.Infrastracture {
	public class StringSplitter {
		private readonly string[] _strokes;

		public StringSplitter(int bufferSize) {
			_strokes = new string[bufferSize];
		}

		public SplittedStringArray Split(String str, char separator) {
			int stringCount = 0;
			int startIndex = 0;
			int separatorIndex = 0;

			// Example: "a,,b," with ',' yields "a", "" and "b", count 3; a trailing separator adds
			// no empty piece, and an empty string yields count 0.
			while (startIndex < str.Length && (separatorIndex = str.IndexOf(separator, startIndex)) != -1) {
				_strokes[stringCount] = str.Substring(startIndex, separatorIndex - startIndex).RemoveStrokeEndings();
				startIndex = separatorIndex + 1;
				stringCount += 1;
			}

			if (startIndex < str.Length) {
				_strokes[stringCount] = str.Substring(startIndex, str.Length - startIndex).RemoveStrokeEndings();
				stringCount += 1;
			}

			return new SplittedStringArray(_strokes, stringCount);
		}
	}
}

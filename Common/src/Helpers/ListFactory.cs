/*
 * Builds consecutive integers from min to max inclusive; empty if min exceeds max.
 */
using System.Collections.Generic;

namespace Common.Helpers {
	public class ListFactory {
		public static List<int> CreateIntList(int min, int max) {
			List<int> list = new List<int>();
			for (int i = min; i <= max; i++) { list.Add(i); }
			return list;
		}
	}
}

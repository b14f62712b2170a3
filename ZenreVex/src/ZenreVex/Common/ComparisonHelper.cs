/*
 * Wraps LINQ Max and Min for comparable types and adds an extension that tests two objects for
 * deep equality by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Common
{
	public static class ComparisonHelper
	{
		public static T Max<T>(IEnumerable<T> items) where T : IComparable<T>
		{
			// On an empty sequence, LINQ throws InvalidOperationException when T is a non-nullable
			// value type and returns null when T is a reference type.
			return items.Max();
		}

		public static T Min<T>(IEnumerable<T> items) where T : IComparable<T>
		{
			// The empty-sequence rule is the same as in Max.
			return items.Min();
		}

		/// <summary>
		/// Compares public members recursively with Compare-NET-Objects; static properties and
		/// fields are ignored.
		/// </summary>
		public static bool EqualsByReflection<T>(this T obj1, T obj2)
		{
			// A new comparer is built on each call, so no settings carry over between calls.
			var compareLogic = new KellermanSoftware.CompareNetObjects.CompareLogic(
				new KellermanSoftware.CompareNetObjects.ComparisonConfig { CompareStaticProperties = false, CompareStaticFields = false });
			return compareLogic.Compare(obj1, obj2).AreEqual;
		}
	}
}

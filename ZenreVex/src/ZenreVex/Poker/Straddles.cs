/*
 * Holds up to three straddle amounts and derives the maximum, the sum and presence flags from
 * them. CompareOrThrow checks the values with a tolerance, Clone copies them, and ToString joins
 * the positive amounts with backslashes.
 */
using Common;
using System;
using System.Globalization;

namespace ZenreVex.Poker
{
	public class Straddles
	{
		double firstStraddle;
		double secondStraddle;
		double thirdStraddle;

		public double FirstStraddle { get => firstStraddle; set => firstStraddle = value; }
		public double SecondStraddle { get => secondStraddle; set => secondStraddle = value; }
		public double ThirdStraddle { get => thirdStraddle; set => thirdStraddle = value; }

		public double MaxStraddle
		{
			get => Math.Max(Math.Max(FirstStraddle, SecondStraddle), ThirdStraddle);
		}

		public bool HasSecondStraddle
		{
			// Only the second amount is checked, so a third straddle without a second one still
			// gives false.
			get => SecondStraddle.IsGreaterZero();
		}

		public bool HasStraddle
		{
			// Presence depends on the first amount alone, not on MaxStraddle.
			get => FirstStraddle.IsGreaterZero();
		}

		public double StraddlesSum
		{
			get => FirstStraddle + SecondStraddle + ThirdStraddle;
		}

		public void CompareOrThrow(Straddles other)
		{
			// The checks stop at the first mismatch, so the exception names only the earliest
			// differing field.
			if (!FirstStraddle.IsAlmostEqual(other.FirstStraddle))
			{
				throw new ZenreVex.Common.ComparisonException(nameof(FirstStraddle), FirstStraddle, other.FirstStraddle);
			}
			if (!SecondStraddle.IsAlmostEqual(other.SecondStraddle))
			{
				throw new ZenreVex.Common.ComparisonException(nameof(SecondStraddle), SecondStraddle, other.SecondStraddle);
			}
			if (!ThirdStraddle.IsAlmostEqual(other.ThirdStraddle))
			{
				throw new ZenreVex.Common.ComparisonException(nameof(ThirdStraddle), ThirdStraddle, other.ThirdStraddle);
			}
		}

		public Straddles Clone()
		{
			return new Straddles
			{
				FirstStraddle = this.FirstStraddle,
				SecondStraddle = this.SecondStraddle,
				ThirdStraddle = this.ThirdStraddle,
			};
		}

		public override string ToString()
		{
			// Only the first amount is rounded and formatted with the invariant culture. The later
			// amounts use the current culture without rounding.
			string str = FirstStraddle.Rounded().ToString(CultureInfo.InvariantCulture);

			// Zero or negative amounts are left out, so the third amount can follow the first
			// directly when the second is zero.
			if (SecondStraddle.IsGreaterZero())
			{
				str += "\\" + SecondStraddle.ToString();
			}
			if (ThirdStraddle.IsGreaterZero())
			{
				str += "\\" + ThirdStraddle.ToString();
			}

			return str;
		}
	}
}

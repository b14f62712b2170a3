/*
 * A closed interval of doubles, serializable with protobuf, that supports tolerance-based
 * containment and intersection, approximate equality, in-place scaling, and conversion to and from
 * text with infinity symbols. Left and Right are public setters with no ordering check, so every
 * query assumes Left ≤ Right without enforcing it.
 */
using Common;
using ProtoBuf;
using System;
using System.Globalization;

namespace ZenreVex.Common {
  [ProtoContract]
  public class Range : IEquatable<Range>, IEquatable<string> {
    [ProtoMember(1, IsRequired = true)]
    public double Left { get; set; }
    [ProtoMember(2, IsRequired = true)]
    public double Right { get; set; }

    public Range() { }
    public static Range FromPoint(double value) {
      return new Range(value, value);
    }
    /// <summary>
    /// Leaving out the right bound gives an open-ended range, e.g. new Range(5) is [5; ∞].
    /// </summary>
    public Range(double left): this(left, double.PositiveInfinity) { }
    public Range(double left, double right) {
      Left = left;
      Right = right;
    }

    /// <summary>
    /// Infinite for any range with an infinite end, e.g. ZeroToInf has Width +∞.
    /// </summary>
    public double Width {
      get { return Right - Left; }
    }

    public static Range ZeroToInfInstance = new Range(0, Double.PositiveInfinity);
    public static Range ZeroTo100Instance = new Range(0, 100);

    /// <summary>
    /// Returns a new instance on each call, so an in-place Multiple on the result does not change
    /// any other caller's range.
    /// </summary>
    public static Range ZeroToInf {
      get { return new Range(0, double.PositiveInfinity); }
    }

    public static Range InfToInf {
      get { return new Range(double.NegativeInfinity, double.PositiveInfinity); }
    }
    public static Range ZeroTo100 {
      get { return new Range(0, 100); }
    }

    public bool Contains(double x, double tolerance = 0.00001 /*Это потребовалось, чтобы GetRange для range'а 0;0.005 работал */) {
      return (Left - tolerance <= x) && (x <= Right + tolerance);
    }

    /// <summary>
    /// Возвращает true, когда каждое значение любого range'а внутри range'а this(с учётом tolerance'а)
    /// </summary>
    public bool Contains(Range range, double tolerance = 0.00001) {
      return this.Contains(range.Left, tolerance) && this.Contains(range.Right, tolerance);
    }

    /// <summary>
    /// Passes both pairs of bounds and the tolerance to IntervalExtensions.IsRangesIntersect.
    /// </summary>
    public bool Intersect(Range other, double tolerance = 0.00001) {
      return IntervalExtensions.IsRangesIntersect(Left, Right, other.Left, other.Right, tolerance);
    }

    public bool IsZeroToInf {
      get { return Math.Abs(this.Left) < 0.00001 && double.IsPositiveInfinity(this.Right); }
    }
    public bool IsFrom2To10 {
      get { return ((this.Left).IsAlmostEqual(2, 0.000001) && (this.Right).IsAlmostEqual(10, 0.000001)); }
    }
    public bool IsFrom0To100 {
      get { return ((this.Left).IsAlmostEqual(0, 0.000001) && (this.Right).IsAlmostEqual(100, 0.000001)); }
    }
    public bool IsInfToInf {
      get { return double.IsNegativeInfinity(this.Left) && double.IsPositiveInfinity(this.Right); }
    }

    public bool IsAlmostPoint {
      get { return Left.IsAlmostEqual(Right, 0.000001); }
    }

    /// <summary>
    /// True when other lies inside this range widened by tolarance on both sides; [0; 10] overlaps
    /// [0; 10.000005] with the default tolarance.
    /// </summary>
    public bool Overlaps(Range other, double tolarance = 0.00001) {
      var left = Left - tolarance;
      var right = Right + tolarance;
      return left <= other.Left && right >= other.Right;
    }

    /// <summary>
    /// The default tolerance here is 0, unlike Overlaps, so the comparison is exact unless a
    /// tolerance is passed.
    /// </summary>
    public bool IsOverlappedBy(Range other, double tolerance = 0) {
      return other.Overlaps(this, tolerance);
    }

    public bool Equals(double left, double right) {
      return (Left.IsAlmostEqual(left, 0.000001) && Right.IsAlmostEqual(right, 0.000001));
    }

    /// <summary>
    /// Matching infinities are checked separately because ∞ − ∞ is NaN, and NaN &lt; 0.0001 is
    /// false.
    /// </summary>
    public bool Equals(Range other) {
      return (Math.Abs(other.Left - this.Left) < 0.0001 || (double.IsNegativeInfinity(other.Left) && double.IsNegativeInfinity(this.Left)))
        && (Math.Abs(other.Right - this.Right) < 0.0001 || (double.IsPositiveInfinity(other.Right) && double.IsPositiveInfinity(this.Right)));
    }

    public override bool Equals(object obj) {
      return (obj is Range) && Equals(obj as Range);
    }
    public override int GetHashCode() {
      return string.Format("{0}{1}", this.Left, this.Right).GetHashCode();
    }

    /// <summary>
    /// Gives the gap to the nearer bound: for [2; 5] and 7 the result is min(5, 2) = 2, and 3 gives
    /// 0.
    /// </summary>
    public double AbsDistanceTo(double value) {
      if (Contains(value)) return 0;

      return Math.Min(Math.Abs(Left - value), Math.Abs(Right - value));
    }


    /// <summary>
    /// Mutates this instance and returns it, so calls can be chained; each bound is passed through
    /// Rounded(8).
    /// </summary>
    public Range Multiple(double k) {
      Left = (Left * k).Rounded(8);
      Right = (Right * k).Rounded(8);
      return this;
    }
    /// <summary>
    /// For k = 0, 1 / k is +∞, so the bounds are multiplied by infinity.
    /// </summary>
    public Range Divide(double k) {
      return this.Multiple(1 / k);
    }


    public Range Clone() {
      return new Range { Left = this.Left, Right = this.Right };
    }

    /// <summary>
    /// A finite right bound gives "a ≤ name ≤ b", while an infinite one gives only "name ≥ a".
    /// </summary>
    public string GetDescription(string valueName, int pointNumbers = 2) {
      if (!double.IsPositiveInfinity(Right))
        return DoubleExtensions.ToStringOrInfinityChar(Left, pointNumbers) + " ≤ " + valueName + " ≤ " + DoubleExtensions.ToStringOrInfinityChar(Right, pointNumbers);
      else
        return String.Format("{0} ≥ {1}", valueName, Left.Rounded(pointNumbers));
    }

    /// <summary>
    /// Brackets are removed and the text is split on a comma using invariant culture, so "[1.5, 3]"
    /// gives 1.5 and 3. Input without a comma throws.
    /// </summary>
    public static Range Parse(string rangeString) {
      rangeString = rangeString.Remove("[").Remove("]");
      return new Range(
        double.Parse(rangeString.Split(',')[0].Trim(), CultureInfo.InvariantCulture),
        double.Parse(rangeString.Split(',')[1].Trim(), CultureInfo.InvariantCulture)
      );
    }

    /// <summary>
    /// Exact string match against four spellings, with or without brackets and with or without a
    /// space after the comma, with no numeric tolerance.
    /// </summary>
    public bool Equals(string other) {
      return (other == this.Left.ToInvariantString() + "," + this.Right.ToInvariantString()
        || other == "[" + this.Left.ToInvariantString() + "," + this.Right.ToInvariantString() + "]"
        || other == this.Left.ToInvariantString() + ", " + this.Right.ToInvariantString()
        || other == "[" + this.Left.ToInvariantString() + ", " + this.Right.ToInvariantString() + "]");
    }
    /// <summary>
    /// Uses "; " as the separator and the symbols −∞ and ∞, e.g. "[-∞; 3.5]".
    /// </summary>
    public override string ToString() {
      return "[" + (double.IsNegativeInfinity(this.Left) ? "-∞" : this.Left.ToString(CultureInfo.InvariantCulture)) +
        "; " + (double.IsPositiveInfinity(this.Right) ? "∞" : this.Right.ToString(CultureInfo.InvariantCulture)) + "]";
    }

    public string ToStringRounded() {
      return "[" + (double.IsNegativeInfinity(this.Left) ? "-∞" : this.Left.RoundDeviation().ToString(CultureInfo.InvariantCulture)) +
        "; " + (double.IsPositiveInfinity(this.Right) ? "∞" : this.Right.RoundDeviation().ToString(CultureInfo.InvariantCulture)) + "]";
    }
  }
}

/*
 * Holds one reading of a table's blind settings (small blind, big blind, straddle amount, straddle
 * flag and ante), each as a ValidatedValue that carries its own inconsistent flag, verified flag
 * and change count. CopyFrom feeds a newer reading into those counts, and Count reports the lowest
 * count among the fields, so a caller can tell how many times the reading has repeated.
 * UpdateFromHand and MarkAllVerified set verified flags, which IsFullyVerified then combines,
 * while Matches and VerifyAgainst compare with another reading or with a StateDetails. Each member
 * checks fields for null before use, and null stands for a value not read yet.
 */
using Gurock.SmartInspect;
using ActionFiltering;
using App.Choices;
using ZenreVex.Common;
using Placeholders;

namespace ByteReading
{
    public class BlindStructure : ICountable
    {
        /// <summary>
        /// Each non-null field hands its counterpart to ApplyChange. An equal value raises that
        /// field's change count by one, a different value resets it to 0, and a null counterpart
        /// leaves it untouched. ApplyChange only compares and counts, so the values held here are
        /// not replaced.
        /// </summary>
        public void CopyFrom(BlindStructure other)
        {
            ValidatedValue<int> smallBlind = this.SmallBlind;
            if (smallBlind != null)
            {
                smallBlind.ApplyChange(other.SmallBlind);
            }
            ValidatedValue<int> bigBlind = this.BigBlind;
            if (bigBlind != null)
            {
                bigBlind.ApplyChange(other.BigBlind);
            }
            ValidatedValue<int> straddle = this.Straddle;
            if (straddle != null)
            {
                straddle.ApplyChange(other.Straddle);
            }
            ValidatedValue<bool> hasStraddle = this.HasStraddle;
            if (hasStraddle != null)
            {
                hasStraddle.ApplyChange(other.HasStraddle);
            }
            ValidatedValue<int> ante = this.Ante;
            if (ante == null)
            {
                return;
            }
            ante.ApplyChange(other.Ante);
        }

        /// <summary>
        /// The result is the smallest change count among the fields, or 0 when any field's count is
        /// 0. For example, counts 3, 5, 2, 4 and 6 give 2.
        /// </summary>
        public int Count()
        {
            return CounterExtensions.GetMinimumCount(new ICountable[]
            {
                this.SmallBlind,
                this.BigBlind,
                this.Straddle,
                this.HasStraddle,
                this.Ante
            });
        }

        /// <summary>
        /// Zeroes the change counts of SmallBlind, BigBlind, Straddle and HasStraddle and skips any
        /// that are null.
        /// </summary>
        public void ResetChangeCounts()
        {
            ValidatedValue<int> smallBlind = this.SmallBlind;
            if (smallBlind != null)
            {
                smallBlind.ResetChangeCount();
            }
            ValidatedValue<int> bigBlind = this.BigBlind;
            if (bigBlind != null)
            {
                bigBlind.ResetChangeCount();
            }
            ValidatedValue<int> straddle = this.Straddle;
            if (straddle != null)
            {
                straddle.ResetChangeCount();
            }
            ValidatedValue<bool> hasStraddle = this.HasStraddle;
            if (hasStraddle == null)
            {
                return;
            }
            hasStraddle.ResetChangeCount();
        }

        /// <summary>
        /// Each field is written under its own name through its ToString, so the inconsistent and
        /// verified flags show too. The same context is returned for chaining.
        /// </summary>
        public InspectorViewerContext AppendToViewer(InspectorViewerContext context)
        {
            context.AppendKeyValue("SmallBlind", this.SmallBlind);
            context.AppendKeyValue("BigBlind", this.BigBlind);
            context.AppendKeyValue("Straddle", this.Straddle);
            context.AppendKeyValue("HasStraddle", this.HasStraddle);
            context.AppendKeyValue("Ante", this.Ante);
            return context;
        }

        public InspectorViewerContext A(InspectorViewerContext context) => AppendToViewer(context);

        /// <summary>
        /// Both blinds must be present and non-zero, while HasStraddle and Ante only need to be
        /// present, so an ante of 0 still counts. Straddle is not checked.
        /// </summary>
        public bool HasAllValues()
        {
            return this.SmallBlind != null && this.SmallBlind.Current() != 0 && this.BigBlind != null && this.BigBlind.Current() != 0 && this.HasStraddle != null && this.Ante != null;
        }

        /// <summary>
        /// HasAllValues runs first, so the dereferences after it cannot meet null. Each of the four
        /// fields must also be valid, meaning not flagged inconsistent.
        /// </summary>
        public bool IsFullyValid()
        {
            return this.HasAllValues() && this.SmallBlind.IsValid() && this.SmallBlind.Current() != 0 && this.BigBlind.Current() != 0 && this.BigBlind.IsValid() && this.HasStraddle.IsValid() && this.Ante.IsValid();
        }

        /// <summary>
        /// Advance returns each field's verified flag, so this is true only when SmallBlind,
        /// BigBlind, HasStraddle and Ante have all been marked verified.
        /// </summary>
        public bool IsFullyVerified()
        {
            return this.HasAllValues() && this.SmallBlind.Advance() && this.BigBlind.Advance() && this.HasStraddle.Advance() && this.Ante.Advance();
        }

        /// <summary>
        /// A field is marked verified when its current value equals the hand's blind, cast to int,
        /// or for HasStraddle the hand's straddle flag. A null field yields null, which never
        /// equals, so it is skipped without a dereference. Flags are only ever set here, never
        /// cleared: a small blind of 50 against a hand's 50 sets the flag, and 50 against 25 leaves
        /// it as it was.
        /// </summary>
        public void UpdateFromHand(HandState hand)
        {
            int? value = this.SmallBlind?.Current();
            int expected = (int)hand.Info.VariantInfo.Blinds.SmallBlind;
            if (value == expected)
            {
                this.SmallBlind.MarkVerified();
            }
            value = this.BigBlind?.Current();
            expected = (int)hand.Info.VariantInfo.Blinds.BigBlind;
            if (value == expected)
            {
                this.BigBlind.MarkVerified();
            }
            value = this.Ante?.Current();
            expected = (int)hand.Info.VariantInfo.Blinds.Ante;
            if (value == expected)
            {
                this.Ante.MarkVerified();
            }
            bool? straddleValue = this.HasStraddle?.Current();
            bool handHasStraddle = hand.Info.HasStraddle();
            if (straddleValue == handHasStraddle)
            {
                this.HasStraddle.MarkVerified();
            }
        }

        public bool Matches(BlindStructure other)
        {
            // With no other reading, only a fully empty reading matches.
            if (other == null)
                return (SmallBlind == null) && (BigBlind == null) && (HasStraddle == null) && (Ante == null);
            // A field that is null here is ignored, but a field present here and null on the other
            // side fails. The Straddle amount is not compared.
            if (SmallBlind != null && SmallBlind.Current() != other.SmallBlind?.Current())
                return false;
            if (BigBlind != null && BigBlind.Current() != other.BigBlind?.Current())
                return false;
            if (Ante != null && Ante.Current() != other.Ante?.Current())
                return false;
            if (HasStraddle != null)
                return HasStraddle.Current() == other.HasStraddle?.Current();
            return true;
        }

        /// <summary>
        /// Sets the verified flag on SmallBlind, BigBlind, Ante and Straddle, skipping null ones.
        /// </summary>
        public void MarkAllVerified()
        {
            ValidatedValue<int> smallBlind = this.SmallBlind;
            if (smallBlind != null)
            {
                smallBlind.MarkVerified();
            }
            ValidatedValue<int> bigBlind = this.BigBlind;
            if (bigBlind != null)
            {
                bigBlind.MarkVerified();
            }
            ValidatedValue<int> ante = this.Ante;
            if (ante != null)
            {
                ante.MarkVerified();
            }
            ValidatedValue<int> straddle = this.Straddle;
            if (straddle == null)
            {
                return;
            }
            straddle.MarkVerified();
        }

        /// <summary>
        /// Throws a ComparisonException naming the first field that differs, checked in the order
        /// SmallBlind, BigBlind, HasStraddle, Ante, and returns normally when all agree.
        /// HasStraddle is held against Straddle &gt; 0, so a straddle setting of 0 requires false.
        /// </summary>
        public void VerifyAgainst(StateDetails details)
        {
            long? smallBlind = this.SmallBlind?.Current();
            if (smallBlind != details.Settings.SmallBlind)
                throw new ComparisonException("SmallBlind");
            long? bigBlind = this.BigBlind?.Current();
            if (bigBlind != details.Settings.BigBlind)
                throw new ComparisonException("BigBlind");
            bool? hasStraddle = this.HasStraddle?.Current();
            if (hasStraddle != (details.Settings.Straddle > 0))
                throw new ComparisonException("HasStraddle");
            int? ante = this.Ante?.Current();
            if (ante != details.Settings.Ante)
                throw new ComparisonException("Ante");
        }

        /// <summary>
        /// Prints the raw values as small/big/straddle flag (ante), and null fields print as empty.
        /// For example, 50, 100, false and 0 give "50/100/False (0)".
        /// </summary>
        public string FormatValues()
        {
            return string.Format("{0}/{1}/{2} ({3})", new object[]
            {
                this.SmallBlind?.Current(),
                this.BigBlind?.Current(),
                this.HasStraddle?.Current(),
                this.Ante?.Current()
            });
        }

        /// <summary>
        /// Uses each ValidatedValue's own ToString, so flags such as "; Verified" appear inline. "
        /// S" is added only when HasStraddle is true, giving for example "50/100 S (0)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}/{1}{2} ({3})", new object[]
            {
                this.SmallBlind,
                this.BigBlind,
                this.HasStraddle != null && this.HasStraddle.Current() ? " S" : null,
                this.Ante
            });
        }

        public ValidatedValue<int> SmallBlind;

        public ValidatedValue<int> BigBlind;

        public ValidatedValue<int> Straddle;

        public ValidatedValue<bool> HasStraddle;

        public ValidatedValue<int> Ante;
    }
}

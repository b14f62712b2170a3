/*
 * Wraps one value read from the table with three pieces of state: an inconsistent flag computed by
 * the overridable Validate each time the value is set, a verified flag set from outside, and a
 * change count. ApplyChange drives the count: an equal reading raises it and a differing one
 * resets it, so the count shows how stable the value has been. Subclasses override only Validate,
 * and the base accepts every value.
 */
using Placeholders;

namespace ByteReading
{
    public class ValidatedValue<T0> : IProvider<T0>, ICountable
    {
        /// <summary>
        /// Validate runs from the base constructor before any subclass constructor body, so
        /// overrides must not rely on subclass fields.
        /// </summary>
        public ValidatedValue(T0 value)
        {
            this.SetCurrent(value);
        }

        public T0 Current()
        {
            return this.currentValue;
        }

        public T0 Value() => Current();
        public T0 GetValue() => Current();

        /// <summary>
        /// A value that fails Validate is still stored and is only flagged inconsistent.
        /// </summary>
        public void SetCurrent(T0 value)
        {
            this.SetInvalid(!this.Validate(value));
            this.currentValue = value;
        }

        /// <summary>
        /// Returns the inconsistent flag, so IsValid is its negation.
        /// </summary>
        public bool HasNext()
        {
            return this.isInconsistent;
        }

        protected void SetInvalid(bool invalid)
        {
            this.isInconsistent = invalid;
        }

        public bool IsValid()
        {
            return !this.HasNext();
        }

        public int Count()
        {
            return this.changeCount;
        }

        public void SetCount(int count)
        {
            this.changeCount = count;
        }

        public void ResetChangeCount()
        {
            this.SetCount(0);
        }

        /// <summary>
        /// Returns the verified flag set by MarkVerified or IsVerified(bool).
        /// </summary>
        public bool Advance()
        {
            return this.isVerified;
        }

        public void IsVerified(bool verified)
        {
            this.isVerified = verified;
        }

        public void MarkVerified()
        {
            this.IsVerified(true);
        }

        public void IncrementChangeCount()
        {
            int num = this.Count();
            this.SetCount(num + 1);
        }

        public bool HasChanges()
        {
            return this.Count() > 0;
        }

        /// <summary>
        /// A null provider returns false and leaves the count as it was. object.Equals makes two
        /// nulls equal. With a count of 2, an equal value gives 3 and returns false, and a
        /// different value gives 0 and returns true. The held value is not replaced.
        /// </summary>
        public bool ApplyChange(IProvider<T0> other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.Equals(this.Current(), other.Current()))
            {
                int num = this.Count();
                this.SetCount(num + 1);
                return false;
            }
            this.SetCount(0);
            return true;
        }

        protected virtual bool Validate(T0 value)
        {
            return true;
        }

        /// <summary>
        /// For example, 50 with both flags set prints "50; Inconsistent; Verified", and a null
        /// value prints "null".
        /// </summary>
        public override string ToString()
        {
            string text = this.currentValue?.ToString() ?? "null";
            if (this.HasNext())
            {
                text += "; Inconsistent";
            }
            if (this.Advance())
            {
                text += "; Verified";
            }
            return text;
        }

        private T0 currentValue;

        private bool isInconsistent;

        private int changeCount;

        private bool isVerified;
    }
}

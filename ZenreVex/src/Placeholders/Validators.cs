/*
 * Each ValidatedValue subclass here overrides only Validate with a fixed check, so a value that
 * fails is still stored and only flagged inconsistent. DumpData is the container for one dump's
 * bytes, checksum and receive time.
 */
using System;
using ByteReading;

namespace Placeholders
{
    public class GameNumberValidator : ValidatedValue<long>
    {
        public GameNumberValidator(long value) : base(value)
        {
        }

        protected override bool Validate(long value)
        {
            // Accepts 1 through 499999999999, so 0 or any negative number is flagged.
            return value > 0L && value < 500000000000L;
        }
    }

    public class NameValidator : ValidatedValue<string>
    {
        public NameValidator(string value) : base(value)
        {
        }

        protected override bool Validate(string value)
        {
            // Accepts non-blank names of at most 29 characters.
            return !string.IsNullOrWhiteSpace(value) && value.Length < 30;
        }
    }

    public class DigitValidator : ValidatedValue<int>
    {
        public DigitValidator(int value) : base(value)
        {
        }

        protected override bool Validate(int value)
        {
            // Accepts 1 through 9.
            return value > 0 && value < 10;
        }
    }

    public class NumericStringValidator : ValidatedValue<string>
    {
        public NumericStringValidator(string value) : base(value)
        {
        }

        protected override bool Validate(string value)
        {
            long num;
            // A string that does not parse as a long is valid. A parsed number must exceed
            // 10000000, so "abc" and null are valid, "5000" is flagged and "20000000" is valid.
            return !long.TryParse(value, out num) || (num > 0L && num > 10000000L);
        }
    }

    public class AmountValidator : ValidatedValue<int>
    {
        protected override bool Validate(int value)
        {
            // Accepts 0 through 9999999, so 0 passes.
            return value >= 0 && value < 10000000;
        }

        public AmountValidator(int value) : base(value)
        {
        }
    }

    public class MoneyValidator : ValidatedValue<int>
    {
        protected override bool Validate(int value)
        {
            // Same range as AmountValidator: 0 through 9999999.
            return value >= 0 && value < 10000000;
        }

        public MoneyValidator(int value) : base(value)
        {
        }
    }

    public class IdValidator : ValidatedValue<long>
    {
        public IdValidator(long value) : base(value)
        {
        }

        protected override bool Validate(long value)
        {
            // Accepts 1 through 9999999.
            return value > 0L && value < 10000000L;
        }
    }

    public class TableSizeValidator : ValidatedValue<int>
    {
        protected override bool Validate(int value)
        {
            // Accepts 2 through 10.
            return value > 1 && value <= 10;
        }

        public TableSizeValidator(int value) : base(value)
        {
        }
    }

    public class PositiveAmountValidator : ValidatedValue<int>
    {
        protected override bool Validate(int value)
        {
            // Like AmountValidator, but 0 is flagged.
            return value > 0 && value < 10000000;
        }

        public PositiveAmountValidator(int value) : base(value)
        {
        }
    }

    public class DumpData
    {
        public byte[] Bytes;

        public long Checksum;

        public DateTime Timestamp;

        /// <summary>
        /// Timestamp is not set here; DumpObserver assigns it with an object initializer.
        /// </summary>
        public DumpData(byte[] bytes, long checksum)
        {
            this.Bytes = bytes;
            this.Checksum = checksum;
        }
    }
}

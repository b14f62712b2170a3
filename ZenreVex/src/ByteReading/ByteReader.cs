/*
 * Cursor over a fixed byte array. One integer position moves forward and backward through reads,
 * seeks and pattern scans, and an optional window (_borders) further limits which positions the
 * Has/Can checks accept. The scanning methods leave the position on the first byte of a found
 * pattern, or wherever the scan stopped on failure; SavePosition and RestorePosition share one
 * saved slot to return from there. ReadBytes and ReadStream hand out bytes without moving the
 * position, while ReadAdvance, ReadBack and the enumerators move it one byte per item.
 * IReversibleReader sees Position as its pointer and Items as its operations list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.HandScreening;
using HandFrameBuilding;

namespace ByteReading
{
	public class ByteReader : IReversibleReader
	{
        /// <summary>
        /// The dump being read; the reference never changes after construction, and every index
        /// check compares against its length.
        /// </summary>
        protected readonly byte[] bytes;

        protected int position;

        /// <summary>
        /// One slot only: a second SavePosition overwrites the first, and RestorePosition before
        /// any save returns to 0.
        /// </summary>
        protected int savedPosition;

        public List<ReversibleScope> Items { get; private set; } = new List<ReversibleScope>();

        /// <summary>
        /// Lets IReversibleReader callers move the same position that the public API uses.
        /// </summary>
        int IReversibleReader.Pointer { get => Position; set => Position = value; }

        List<ReversibleScope> IReversibleReader.ReversibleOperations => Items;

        /// <summary>
        /// Gets the byte array of the dump
        /// </summary>
        public byte[] GetBuffer
        {
            get { return this.bytes; }
        }

        /// <summary>
        /// Gets a byte pointer of the dump
        /// </summary>
        public int Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Window of allowed positions, tested through Range.Contains with a 1e-05 tolerance; the
        /// constructor sets it to the whole array, and SetRange sets it relative to the current
        /// position.
        /// </summary>
        private Range _borders;

		public ByteReader(byte[] data)
		{
			this.bytes = data;
            _borders = new Range(0, data.Length);
		}

        /// <summary>
        /// Checks the array length only, not _borders; HasAtLeast(0) is true even at the end.
        /// </summary>
        public bool HasAtLeast(int i)
        {
            return (this.position + i) <= this.bytes.Length;
        }

		/// <summary>
		/// Clamps len to the bytes left, e.g. position 90 of 100 with len 20 gives a 10-byte
		/// stream; the stream is read-only over the same array, and the position does not move.
		/// </summary>
		public MemoryStream ReadStream(int len)
		{
			if (this.position + len > this.bytes.Length)
			{
				len = this.bytes.Length - this.position;
			}

            return new MemoryStream(this.bytes, this.position, len, false);
		}

        /// <summary>
        /// Uses the same clamping as ReadStream but copies into a new array; the position is not
        /// advanced.
        /// </summary>
        public byte[] ReadBytes(int len)
        {
            if ((this.position + len) > this.bytes.Length)
            {
                len = this.bytes.Length - this.position;
            }

            var result = new byte[len];
            for (int i = 0; i < len; i++)
            {
                result[i] = this.bytes[this.position + i];
            }

            return result;
        }

        /// <summary>
        /// Scans backward from the current byte for a pattern whose null entries match any byte,
        /// e.g. {0x01, null, 0x03} matches 01 7F 03. On success the position is left on the
        /// pattern's first byte; otherwise it stays where the scan ran out of bytes behind. A null
        /// first entry never equals Current, so such a pattern never matches.
        /// </summary>
        public bool MatchNullableSequence(params byte?[] bytes)
		{
			if (!this.CanStepBack())
                return false;

            do
			{
                if (this.HasCurrent && bytes[0] == this.Current)
				{
					// Despite its name, this flag records a mismatch; false after the loop means
					// every checked byte agreed.
					bool match = false;
					for (int i = 1; i < bytes.Length; i++)
					{
						if (bytes[i] == null)
                            continue;

                        // A non-null entry past the array end counts as a mismatch, while a null
                        // entry is skipped even there.
                        if (this.bytes.Length > (this.position + i) && bytes[i] == this.bytes[this.position + i])
                        {
                            continue;
                        }
                        match = true;
                        break;
                    }

					if (match == false)
                        return true;
                }

                this.StepBack(1);
            }
            while (this.CanStepBack());

			return false;
		}

        /// <summary>
        /// Scans forward from the current byte, trying the arrays in order at each position, so the
        /// earliest position wins and, at one position, the lowest index. nbOfCurrentArray receives
        /// that index, or 0 on failure, so only the return value tells the two apart. The position
        /// is left on the match's first byte.
        /// </summary>
        public bool MatchAnyOf(out int nbOfCurrentArray, params byte[][] arrays)
		{
            nbOfCurrentArray = 0;

            if (!this.HasNext())
                return false;

            do
			{
				for (int j = 0; j < arrays.Length; j++)
				{
					byte[] bytes = arrays[j];
                    if (bytes[0] == this.Current)
					{
						bool match = false;
						for (int i = 1; i < bytes.Length; i++)
						{
                            if (this.bytes.Length <= (this.position + i) || bytes[i] != this.bytes[this.position + i])
                            {
                                match = true;
                                break;
                            }
						}

						if (match == false)
						{
                            nbOfCurrentArray = j;
                            return true;
                        }
					}
				}

                this.Advance(1);
            }
            while (this.HasNext());

			return false;
        }

        /// <summary>
        /// Forward exact-pattern scan with no wildcards: the position ends on the first byte of the
        /// first match at or after the current one, or where the scan stopped if there is none.
        /// </summary>
        public bool MatchSequence(params byte[] bytes)
		{
            if (!this.HasNext())
                return false;

            do
			{
                if (bytes[0] == this.Current)
				{
					bool match = false;
					for (int i = 1; i < bytes.Length; i++)
					{
						if (this.bytes.Length > (this.position + i) && bytes[i] == this.bytes[this.position + i])
                            continue;

                        match = true;
                        break;
                    }

					if (match == false)
                        return true;
                }

                this.Advance(1);
            }
            while (this.HasNext());

			return false;
        }

        /// <summary>
        /// Tests the current byte and up to some-1 bytes before it against the given set, stopping
        /// on the first hit with the position there. For some = 3 at position 10 it checks 10, 9
        /// and 8, then returns false with the position at 8; some of 0 or less checks only the
        /// current byte.
        /// </summary>
        public bool MatchWithin(int some, params byte[] bytes)
		{
            if (!this.HasBytesBehind(1))
                return false;

            var i = 0;

            do
			{
                i++;
                if (this.HasCurrent && bytes.Any(SameByte))
                {
                    return true;
                }
                if (i >= some)
                {
                    return false;
                }

                this.StepBack(1);
			}
            while (this.HasBytesBehind(1));

			return false;
        }

        /// <summary>
        /// Backward scan for an exact pattern, read forward from each candidate position; a pattern
        /// that runs past the array end does not match.
        /// </summary>
        public bool MatchBackward(params byte[] bytes)
		{
            if (!this.HasBytesBehind(1))
                return false;

            do
			{
                if (this.HasCurrent && bytes[0] == this.Current)
				{
					bool match = false;
					for (int i = 1; i < bytes.Length; i++)
					{
						if (this.bytes.Length <= (this.position + i) || bytes[i] != this.bytes[this.position + i])
                        {
                            match = true;
                            break;
                        }
                    }

					if (match == false)
                        return true;
                }

                this.StepBack(1);
            }
            while (this.HasBytesBehind(1));

			return false;
        }

        public ByteReader SavePosition()
        {
            this.savedPosition = this.position;
            return this;
        }

        public ByteReader RestorePosition()
        {
            this.position = this.savedPosition;
            return this;
        }

	    /// <summary>
	    /// Lazy: the position advances only as the caller enumerates, so stopping early leaves it
	    /// part-way.
	    /// </summary>
	    public IEnumerable<byte> ReadToEnd()
        {
            while (this.HasNext())
            {
                yield return this.ReadAdvance();
            }
        }

        /// <summary>
        /// Yields bytes in reverse order, moving back one per item, and stops before a stop byte
        /// once at least maxCount bytes were yielded. Over 00 20 41 42 with the position at 4, stop
        /// byte 0x20 and maxCount 0, it yields 42, then 41, and leaves the position at 2; a stop
        /// byte at index 0 does not stop the scan.
        /// </summary>
        public IEnumerable<byte> EnumerateBackUntil(byte stopByte, int maxCount = 0)
        {
            var repeats = 0;
            while (this.CanReadBack())
            {
                if (this.position > 1 && this.bytes[this.position - 1] == stopByte && repeats >= maxCount) yield break;

                repeats++;

                yield return this.ReadBack();
            }
        }

        /// <summary>
        /// Yields at most count bytes, fewer if HasNext fails first; a count of 0 or less yields
        /// nothing.
        /// </summary>
        public IEnumerable<byte> EnumerateBytes(int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (!this.HasNext()) yield break;

                yield return this.ReadAdvance();
            }
        }

        /// <summary>
        /// Requires position + 1, not position, to lie inside _borders, along with a byte left in
        /// the array; HasCurrent uses the same test.
        /// </summary>
        public bool HasNext()
        {
            return this.position < this.bytes.Length && this._borders.Contains(this.position + 1, 1e-05);
        }

        public bool CanReadBack()
        {
            return this.position > 0 && this._borders.Contains(this.position - 1, 1e-05);
        }

        /// <summary>
        /// Moves back one byte first, so it returns the byte just before the old position and
        /// leaves the pointer on it.
        /// </summary>
        public byte ReadBack()
        {
            if (this.CanReadBack() == false)
                throw new InvalidOperationException("Can't read back already");

            this.SeekTo(this.position - 1);
            return this.bytes[this.position];
        }

        /// <summary>
        /// Returns the byte under the position and leaves the pointer after it.
        /// </summary>
        public byte ReadAdvance()
        {
            if (this.HasNext() == false)
                throw new InvalidOperationException("Can't read byte");

            this.SeekTo(this.position + 1);
            return this.bytes[this.position - 1];
        }

        public bool CanStepBack()
        {
            return this.HasBytesBehind(1);
        }

        public bool HasBytesBehind(int count)
        {
            return this.position - count >= 0 && this._borders.Contains(this.position - count, 1e-05);
        }

        /// <summary>
        /// Counts to the end of the array and ignores _borders.
        /// </summary>
        public int Remaining
        {
            get { return this.bytes.Length - this.Position; }
        }

        public ByteReader StepBack(int p)
        {
            return Advance(-p);
        }

        public bool HasAhead(int some)
        {
            return this.position + some <= this.bytes.Length && this._borders.Contains(this.position + some, 1e-05);
        }

        /// <summary>
        /// Clamps only at the array end, e.g. Advance(50) at 80 of 100 stops at 100; StepBack
        /// relies on this with a negative step.
        /// </summary>
        public ByteReader Advance(int p)
        {
            this.SeekTo(Math.Min(this.position + p, this.bytes.Length));
            return this;
        }

        /// <summary>
        /// The array length itself is accepted as the end position; any pointer beyond it throws.
        /// </summary>
        public void SeekTo(int pointer)
        {
            if (pointer > this.bytes.Length)
            {
                throw new InvalidOperationException($"Can't set bytePointer to index={pointer} because _data.Length={this.bytes.Length}");
            }
            this.position = pointer;
        }

        /// <summary>
        /// Both bounds are offsets from the current position: at 100, SetRange(-10, 20) makes the
        /// window Range(90, 120).
        /// </summary>
        public ByteReader SetRange(int from, int to)
        {
            this._borders = new Range(this.position + from, this.position + to);
            return this;
        }

        public ByteReader ResetRange()
        {
            // Replaces the window with Range.ZeroToInf rather than the constructor's Range(0,
            // Length).
            this._borders = Range.ZeroToInf;
            return this;
        }

		/// <summary>
		/// Shows up to 20 bytes on each side in hex, with * at the position and counts of hidden
		/// bytes. 100 bytes at position 50 gives "100 bytes:...(30)", bytes 30-49, "*", bytes
		/// 50-69, then " (30)...".
		/// </summary>
		public override string ToString()
		{
            var backSize = Math.Min(20, this.Position);
            var forwardSize = Math.Min(20, this.bytes.Length - this.Position);

            var result = $"{this.bytes.Length} bytes:";

            if (this.Position > backSize)
            {
                result += $"...({this.Position - backSize})";
            }

            for (int i = 0; i < backSize; i++)
            {
                result += " " + this.bytes[this.Position - backSize + i].ToHexString();
            }

            result += "*";
            for (int i = 0; i < forwardSize; i++)
            {
                if (i != 0) result += " ";
                result += this.bytes[this.Position + i].ToHexString();
            }

            if (forwardSize < this.bytes.Length - this.Position)
            {
                result += $" ({this.bytes.Length - this.Position - forwardSize})...";
            }

			return result;
		}

        /// <summary>
        /// Sets the position directly instead of going through SeekTo, clamping only the upper end.
        /// </summary>
        public ByteReader SeekClamped(int pointer)
        {
            this.Position = Math.Min(this.bytes.Length, pointer);
            return this;
        }

		public bool HasPreviousByte
		{
			get { return this.position > 0 && this._borders.Contains(this.position - 1, 1e-05); }
		}

		public bool HasCurrent
		{
			get { return this.position < this.bytes.Length && this._borders.Contains(this.position + 1, 1e-05); }
		}

		public byte Current
		{
			get
			{
				if (this.HasCurrent == false)
					throw new InvalidOperationException("Has no current byte");

				return this.bytes[this.position];
			}
		}

		/// <summary>
		/// HasAtLeast(2) requires the byte after the current one to lie inside the array.
		/// </summary>
		public byte Next
		{
			get
			{
				if (this.HasAtLeast(2) == false)
					throw new InvalidOperationException("Has no next");

				return this.bytes[this.position + 1];
			}
		}

		/// <summary>
		/// Has no bounds or _borders check, so below position 2 the array index throws.
		/// </summary>
		public byte ByteTwoBack
		{
			get { return this.bytes[this.position - 2]; }
		}

		/// <summary>
		/// Predicate for MatchWithin; it reads Current, which is why that caller checks HasCurrent
		/// first.
		/// </summary>
		private bool SameByte(byte b)
		{
			return b == this.Current;
		}

		public byte Previous
		{
			get
			{
				if (this.HasPreviousByte == false)
					throw new InvalidOperationException("Has no previous byte");

				return this.bytes[this.position - 1];
			}
		}
    }
}

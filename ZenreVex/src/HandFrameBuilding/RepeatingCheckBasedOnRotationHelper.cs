/*
 * Decides whether the seats of a table rotated between two observations by comparing stack sizes
 * seat against seat. The snapshots come from completed hands, partial hand frames or screen
 * frames. FindBestRotation takes the shift from the dealer move when both dealers are known, and
 * otherwise tries every shift and keeps the one with the highest EntryCount. MakeShiftingChange
 * pairs each old seat with a shifted new seat, and MakeEntry marks each pair as same-stack and
 * unique-stack within a tolerance. IsRotationAcceptable then requires enough valid entries for the
 * number of occupied seats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq ;
using ActionFiltering;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;

namespace HandFrameBuilding
{
    public class SeatRotation
    {
        /// <summary>
        /// True when at least two player stack infos carry a Stacksize value, whatever that value
        /// is.
        /// </summary>
        public static bool HasTwoOccupiedSeats(PmScreenFrame pmScreenFrame)
        {
            return pmScreenFrame.PlayerStackInfos.Items.CountAtLeast(2, p => p.Stacksize != null);
        }
        
        /// <summary>
        /// Returns false with change left null unless a non-zero rotation is found and accepted;
        /// stackTolerance is the largest absolute stack difference still counted as the same stack.
        /// </summary>
        public static bool FindBestRotation(SeatSnapshot prev, SeatSnapshot cur, out StacksizeChange change, double stackTolerance = 0)
        {
            change = null;

            if (prev.SeatCount != cur.SeatCount)
            {
                return false;
            }

            // If the dealer is on the same known seat in both snapshots, no rotation is reported.
            if (prev.DealerSeatNumber == cur.DealerSeatNumber && prev.DealerSeatNumber != null)
            {
                return false;
            }

            if (prev.DealerSeatNumber != null && cur.DealerSeatNumber != null)
            {
                // The shift can be negative, for example dealer 5 before and 2 after gives -3;
                // ShiftSeatNmb receives it together with SeatCount.
                int shiftNmb = cur.DealerSeatNumber.Value - prev.DealerSeatNumber.Value;

                var changeByShift = MakeShiftingChange(prev, cur, shiftNmb, stackTolerance);

                if (changeByShift != null && IsRotationAcceptable(changeByShift))
                {
                    change = changeByShift;
                    return true;
                }

                return false;
            }

            // Reached when either dealer is unknown, so every shift from 0 to SeatCount-1 is
            // scored instead.
            var bestChange = default(StacksizeChange);
            bool isEqual = false;

            for (int currentShift = 0; currentShift < cur.SeatCount; currentShift++)
            {
                var currentChange = MakeShiftingChange(prev, cur, currentShift, stackTolerance);

                if (currentChange != null)
                {
                    // A strictly higher EntryCount replaces the best candidate and clears the tie
                    // flag. An equal count only sets the flag, so a tie at the maximum makes the
                    // search fail. Example: shifts 1 and 4 both reach 5 and nothing reaches 6, so
                    // the result is false. If shift 3 later reaches 6, the flag is cleared again.
                    if (bestChange == null ||
                        bestChange.EntryCount < currentChange.EntryCount)
                    {
                        bestChange = currentChange;
                        isEqual = false;
                    }
                    else if (bestChange.EntryCount == currentChange.EntryCount)
                    {
                        isEqual = true;
                    }
                }
            }

            // Shift 0 means no rotation, so a best candidate with shift 0 is rejected even when it
            // is unique.
            if (!isEqual &&
                bestChange != null &&
                bestChange.rotationShift != 0 &&
                IsRotationAcceptable(bestChange))
            {
                change = bestChange;
                return true;
            }

            return false;
        }

        private static StacksizeChange MakeShiftingChange(
            SeatSnapshot prev,
            SeatSnapshot cur,
            int shiftNmb,
            double stackTolerance)
        {
            var change = new StacksizeChange
            {
                rotationShift = shiftNmb,
                previousSnapshot = prev,
                newSnapshot = cur
            };

            for (int currentSeat = 1; currentSeat <= cur.SeatCount; currentSeat++)
            {
                var prevInfo = prev.SeatByNumber(currentSeat);
                // Old seat n is paired with the new seat at n shifted by shiftNmb; one entry is
                // added per seat number from 1 to SeatCount.
                var curInfo = cur.SeatByNumber(currentSeat.ShiftSeatNmb(shiftNmb, cur.SeatCount));

                change.AddEntry(MakeEntry(prevInfo, curInfo, stackTolerance, cur, prev));
            }

            return change;
        }

        private static StackSizeEntry MakeEntry(
            SeatInfo oldSeat,
            SeatInfo newSeat,
            double stackTolerance,
            SeatSnapshot newSnapshot,
            SeatSnapshot oldSnapshot)
        {
            var entry = new StackSizeEntry
            {
                NewSeatNumber = newSeat.SeatNumber,
                PreviousSeatNumber = oldSeat.SeatNumber,
                PreviousSeat = oldSeat,
                NewSeat = newSeat
            };

            // Two empty seats count as the same. Without this branch the stack checks below would
            // decide, and they would agree when both stacks are absent.
            if (oldSeat.IsEmpty && newSeat.IsEmpty)
            {
                entry.IsSameStack = true;
            }

            // Seats whose emptiness differs keep IsSameStack false. So do seats where only one
            // side has a stack.
            if (oldSeat.IsEmpty == newSeat.IsEmpty)
            {
                if (!oldSeat.Stack.HasValue && !newSeat.Stack.HasValue)
                {
                    entry.IsSameStack = true;
                }
                else if (oldSeat.Stack.HasValue == newSeat.Stack.HasValue)
                {
                    // IsLessOrEqual is given the tolerance plus an epsilon of 1e-05, so a
                    // difference exactly at the tolerance still counts as equal despite
                    // floating-point noise.
                    entry.IsSameStack = Math.Abs(oldSeat.Stack.Value - newSeat.Stack.Value).IsLessOrEqual(stackTolerance, 1e-05);
                    // The seat itself always matches its own stack, so "at most single" means that
                    // no other seat in either snapshot has a stack within tolerance of this one.
                    entry.IsUniqueStacksize =
                        newSnapshot.Seats.IsAtMostSingle(s => s.Stack.HasValue && Math.Abs(s.Stack.Value - newSeat.Stack.Value).IsLessOrEqual(stackTolerance, 1e-05))
                        && oldSnapshot.Seats.IsAtMostSingle(s => s.Stack.HasValue && Math.Abs(s.Stack.Value - oldSeat.Stack.Value).IsLessOrEqual(stackTolerance, 1e-05));
                }
            }

            return entry;
        }

        /// <summary>
        /// Accepts a candidate shift. A zero shift is rejected, and the candidate passes at once
        /// when EntryCount equals GetNewStackCount. Otherwise the number of valid entries must meet
        /// a threshold that grows with the occupied seats in the new snapshot.
        /// </summary>
        private static bool IsRotationAcceptable(StacksizeChange change)
        {
            if (change.rotationShift == 0)
            {
                return false;
            }

            if (change.EntryCount == change.GetNewStackCount())
            {
                return true;
            }

            int validEntries = change.ValidEntryCount;
            // This counts seats with a known stack, not seats with IsEmpty false.
            int occupiedSeats = change.newSnapshot.OccupiedSeatCount;

            if (occupiedSeats < 2)
            {
                return false;
            }

            // Example: with 6 occupied seats, 2 valid entries pass and 1 is rejected; with 3
            // occupied seats a single valid entry is enough.
            switch (occupiedSeats)
            {
                case 2:
                case 3:
                case 4:
                {
                    return validEntries >= 1;
                }
                case 5:
                case 6:
                {
                    return validEntries >= 2;
                }
                case 7:
                case 8:
                case 9:
                {
                    return validEntries >= 3;
                }
                // More than nine occupied seats is outside the supported table sizes and throws.
                default:
                    throw new InvalidOperationException();
            }
        }
    }

    /// <summary>
    /// One seat in a snapshot. Stack is null when no stack is known for the seat.
    /// </summary>
    public class SeatInfo
    {
        public int SeatNumber;
        public double? Stack;
        public bool IsEmpty;
        public bool IsDealer;

        public override string ToString()
        {
            return $"Seat #{SeatNumber}: {(Stack == null ? "null" : Stack.ToString())}{(IsEmpty ? " EMPTY" : null)}{(IsDealer ? " DEALER" : null)}";
        }
    }

    /// <summary>
    /// The seats of one table at one moment. Seats holds the entries for numbers 1 to SeatCount in
    /// order, and the lookups scan that list.
    /// </summary>
    public class SeatSnapshot : ILogableToCustomViewer
    {
        /// <summary>
        /// Макс число игроков на столе
        /// </summary>
        public int SeatCount;

        /// <summary>
        /// Null when no seat is flagged as dealer; when several are flagged, the first in list
        /// order wins.
        /// </summary>
        public int? DealerSeatNumber => DealerSeat?.SeatNumber;

        public SeatInfo DealerSeat => Seats.FirstOrDefault(i => i.IsDealer);

        public SeatInfo Dealer => DealerSeat;

        /// <summary>
        /// Seats with any stack value, including empty seats that still report one; StackCount is
        /// the same number.
        /// </summary>
        public int OccupiedSeatCount => Seats.Count(i => i.Stack.HasValue);

        public int StackCount => OccupiedSeatCount;

        public SeatInfo SeatByNumber(int seatNmb)
        {
            return Seats.FirstOrDefault(r => r.SeatNumber == seatNmb);
        }

        /// <summary>
        /// Empty means no player is found at the seat number; the stack is that player's Stacksize.
        /// SeatCount comes from the variant's table size.
        /// </summary>
        public static SeatSnapshot FromHand(HandState handState)
        {
            if (handState == null) { throw new ArgumentNullException(nameof(handState)); }

            var set = new SeatSnapshot()
            {
                SeatCount = handState.Info.VariantInfo.TableSize
            };

            for (int seat = 1; seat <= set.SeatCount; seat++)
            {
                set.Seats.Add(new SeatInfo()
                {
                    SeatNumber = seat,
                    IsDealer = handState.Info.GetButtonNumber() == seat,
                    IsEmpty = handState.Players.GetSeatByNumber(seat) == null,
                    Stack = handState.Players.GetSeatByNumber(seat)?.Stacksize
                });
            }


            return set;
        }

        /// <summary>
        /// A seat missing from the frame counts as not empty and gets a null stack; IsEmpty
        /// otherwise follows IsSeatOpened.
        /// </summary>
        public static SeatSnapshot FromHandFrame(PartialHandFrame handFrame)
        {
            if (handFrame == null) { throw new ArgumentNullException(nameof(handFrame)); }

            var set = new SeatSnapshot() { SeatCount = handFrame.Table.TableType };
            for (int seat = 1; seat <= set.SeatCount; seat++)
            {
                var frameSeat = handFrame.Seats.GetSeat(seat);
                var dealerSeat = handFrame.Seats.GetDealerSeat();
                set.Seats.Add(new SeatInfo()
                {
                    SeatNumber = seat,
                    IsDealer = dealerSeat != null && dealerSeat.SeatNumber == seat,
                    IsEmpty = frameSeat?.IsSeatOpened ?? false,
                    Stack = frameSeat?.Stack
                });
            }
            return set;
        }

        /// <summary>
        /// The caller supplies seatCount. Each seat number must resolve to a stack info, because
        /// its fields are dereferenced; unreadable fields become false or null.
        /// </summary>
        public static SeatSnapshot FromPmScreen(PmScreenFrame pmScreenFrame, int seatCount)
        {
            if (pmScreenFrame == null) { throw new ArgumentNullException(nameof(pmScreenFrame)); }

            var set = new SeatSnapshot() { SeatCount = seatCount };
            for(int seat = 1; seat <= seatCount; seat++)
            {
                var playerStackInfo = pmScreenFrame.PlayerStackInfos.GetBySeatNumber(seat);
                set.Seats.Add(new SeatInfo()
                {
                    SeatNumber = seat,
                    IsDealer = playerStackInfo.IsDealer?.GetValue() ?? false,
                    IsEmpty = playerStackInfo.IsEmptySeat?.GetValue() ?? false,
                    Stack = playerStackInfo.Stacksize?.GetValue()
                });
            }
            return set;
        }

        /// <summary>
        /// Appends one line per seat in list order using SeatInfo.ToString.
        /// </summary>
        public InspectorViewerContext Log(InspectorViewerContext eventViewerContext)
        {
            foreach (var info in Seats)
            {
                eventViewerContext.AppendLine(info.ToString());
            }
            return eventViewerContext;
        }

        public List<SeatInfo> Seats = new List<SeatInfo>();
    }

    /// <summary>
    /// Count returns the number of same-stack entries, not the list length; null entries are
    /// skipped.
    /// </summary>
    public class SnapshotList
    {
        public List<StackSizeEntry> Changes = new List<StackSizeEntry>();

        public int SameStackCount => Changes.NotNull().Count(r => r.IsSameStack);

        public List<StackSizeEntry> Entries => Changes;
        public int Count => SameStackCount;
    }

    public class StackSizeEntry: ILogableToCustomViewer
    {
        public int PreviousSeatNumber;
        public int NewSeatNumber;
        public SeatInfo PreviousSeat;
        public SeatInfo NewSeat;
        public bool IsSameStack;
        public bool IsUniqueStacksize;
        public bool IsGood => IsSameStack;
        public bool CanBeUsedToCalculateRotationShift => IsUniqueStacksize;
        public double? Difference => StackDifference;
        /// <summary>
        /// Absolute stack difference, or null unless both seats have a known stack.
        /// </summary>
        public double? StackDifference => PreviousSeat.Stack.HasValue && NewSeat.Stack.HasValue ? Math.Abs(PreviousSeat.Stack.Value - NewSeat.Stack.Value) : default(double?);
        /// <summary>
        /// Writes SAME or NOT SAME, a move line only when the seat numbers differ, then both seats
        /// and the uniqueness flag.
        /// </summary>
        public InspectorViewerContext Log(InspectorViewerContext eventViewerContext)
        {
            if (IsSameStack)
            {
                eventViewerContext.AppendLine("SAME");
            }
            else
            {
                eventViewerContext.AppendLine("NOT SAME");
            }
            if (PreviousSeatNumber != NewSeatNumber)
            {
                eventViewerContext.AppendLine($"Moved from seat #{PreviousSeatNumber} to #{NewSeatNumber}");
            }
            eventViewerContext.AppendKeyValue("PrevRotationSeatInfo", PreviousSeat.ToString());
            eventViewerContext.AppendKeyValue("NewRotationSeatInfo", NewSeat.ToString());
            eventViewerContext.AppendKeyValue("IsUniqueStacksize", IsUniqueStacksize);
            return eventViewerContext;
        }
    }
}

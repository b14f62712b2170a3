/*
 * Watches a character stream for any of several registered strings and runs each string's callback
 * once that string has been seen in full. Triggers are kept sorted by first character, alongside a
 * matching array of those characters used for a quick first-character test. Only one trigger is
 * matched at a time, tracked through respectiveTrigger and its HitLength. A trigger can also
 * expire once the stream index passes its InitialIndex plus MaxLengthToCheck, and Check calls
 * CheckLength after every character to drop expired triggers.
 */
using System;
using System.Collections.Generic;
using Common;

namespace ZenreVex.ParseAndProcess
{
    public class StringTriggersSet
    {
        /// <summary>
        /// True while no trigger is partly matched, so the next character is tested against
        /// firstChars instead of continuing a match.
        /// </summary>
        bool firstCharCheck = true;
        char[] firstChars;
        StringTrigger respectiveTrigger;
        List<StringTrigger> triggers;

        /// <summary>
        /// Smallest InitialIndex + MaxLengthToCheck among triggers that have a limit, letting
        /// CheckLength skip its scan until the index reaches it; int.MaxValue when no trigger has a
        /// limit.
        /// </summary>
        int lengthLimitation;

        public bool HasTriggers => triggers?.Count > 0;

        /// <summary>
        /// Largest first character, taken from the last sorted entry, so ContainsFirst can reject
        /// higher characters without scanning.
        /// </summary>
        public char MaxChar;

        public void AddTriggers(List<StringTrigger> triggers)
        {
            // The caller's list itself is stored and sorted in place, so later changes the caller
            // makes to it change this set too.
            this.triggers = triggers;

            this.triggers.SortBy(x => x.FirstChar);

            UpdateFirstChar();
        }

        public void AddTrigger(string triggerString, int initialIndex, int? maxLengthToCheck, Action action)
        {
            if (triggers == null)
                triggers = new List<StringTrigger>();

            triggers.Add(new StringTrigger { InitialIndex = initialIndex, MaxLengthToCheck = maxLengthToCheck, OnTrigged = action, TriggerString = triggerString});
            triggers.SortBy(x => x.FirstChar);
            UpdateFirstChar();
        }

        public void Check(char c, int currentIndex)
        {
            if (firstCharCheck)
            {
                if (ContainsFirst(c))
                {
                    firstCharCheck = false;
                    // IndexOf gives the first position of c, so when several triggers share a
                    // first character only the earliest in sorted order is tried.
                    respectiveTrigger = triggers[firstChars.IndexOf(c)];

                    if (respectiveTrigger.TriggerString.Length == 1)
                    {
                        // The trigger is removed before its callback runs, so it fires once and
                        // the callback sees the set without it.
                        RemoveTrigger(respectiveTrigger);
                        respectiveTrigger.OnTrigged();
                    }
                    else
                    {
                        respectiveTrigger.HitLength = 1;
                    }
                }
                else
                {
                    CheckLength(currentIndex);
                    return;
                }
            }
            else
            {
                if (respectiveTrigger.TriggerString[respectiveTrigger.HitLength] == c)
                {
                    respectiveTrigger.HitLength++;

                    if (respectiveTrigger.HitLength == respectiveTrigger.TriggerString.Length)
                    {
                        RemoveTrigger(respectiveTrigger);

                        respectiveTrigger.OnTrigged();
                    }
                }
                else
                {
                    // On a mismatch the partial match is dropped; the mismatching character itself
                    // is not retested as a first character.
                    respectiveTrigger.HitLength = 0;
                    respectiveTrigger = null;
                    firstCharCheck = true;
                }
            }

            CheckLength(currentIndex);
        }

        public void RemoveTrigger(StringTrigger trigger)
        {
            triggers.Remove(trigger);

            firstCharCheck = true;

            UpdateFirstChar();
        }

        public void CheckLength(int currentIndex)
        {
            if (currentIndex >= lengthLimitation)
            {
                // A trigger without a limit never matches here, because a comparison with a null
                // int? is false. Example: InitialIndex 10 and MaxLengthToCheck 5 give a limit of
                // 15; at index 15, 15 - 10 >= 5 removes it.
                if (triggers.RemoveAll(x => currentIndex - x.InitialIndex >= x.MaxLengthToCheck) > 0)
                {
                    UpdateFirstChar();
                }
            }
        }

        public bool ContainsFirst(char c)
        {
            if (firstChars == null || c > MaxChar)
                return false;

            // The scan relies on ascending order and stops at the first entry above c.
            for (var i = 0; i < firstChars.Length; i++)
            {
                if (c < firstChars[i])
                    return false;

                if (firstChars[i] == c)
                    return true;
            }

            return false;
        }

        void UpdateFirstChar()
        {
            if (triggers.Count == 0)
            {
                firstChars = null;
                return;
            }

            firstChars = new char[triggers.Count];

            lengthLimitation = int.MaxValue;

            for (var i = 0; i < triggers.Count; i++)
            {
                var t = triggers[i];

                firstChars[i] = t.FirstChar;

                if (t.MaxLengthToCheck != null)
                    if (t.InitialIndex + t.MaxLengthToCheck < lengthLimitation)
                        lengthLimitation = t.InitialIndex + t.MaxLengthToCheck.Value;
            }

            MaxChar = firstChars[firstChars.Length - 1];
        }

        public void Reset()
        {
            firstCharCheck = true;

            UpdateFirstChar();

            // HitLength is zeroed on every remaining trigger so that none resumes a partial match.
            foreach (var t in triggers)
            {
                t.HitLength = 0;
            }
        }
    }

    public class StringTrigger
    {
        public Action OnTrigged;

        public string TriggerString;

        /// <summary>
        /// Throws for an empty TriggerString, so every trigger needs at least one character.
        /// </summary>
        public char FirstChar => TriggerString[0];

        public int InitialIndex;
        public int? MaxLengthToCheck;

        /// <summary>
        /// Number of leading characters of TriggerString matched so far.
        /// </summary>
        public int HitLength;
    }
}

/*
 * Tells whether a hand's game number is already stored for a room, using an in-memory set of known
 * numbers per room that is filled from the database on demand. The constructor, Reset and
 * ClearCache create one empty HashNumbers entry for every integer between the lowest and highest
 * Rooms values. DoesHandsExistsInDb runs under one lock. Numbers at or above a room's cached
 * minimum are decided from memory alone. A number below that minimum first pulls matching numbers
 * through GamenumbersDatabaseProvider.GetGamenmbBetweenAndPrev and merges them with
 * AddGamenumbers. A number that is not found is added to the set, so checking it a second time
 * reports it as existing.
 */
namespace ZenreVex.Database
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Common;
    using Gurock.SmartInspect;
    using ZenreVex.Common;
    using ZenreVex.Poker;

    public class CheckDuplicates
    {
        #region Fields

        /// <summary>
        /// Shared provider taken from Workflow, used for the on-demand loads and for CancelCommand.
        /// </summary>
        private readonly GamenumbersDatabaseProvider DirectDbService = Workflow.Get<GamenumbersDatabaseProvider>();
        /// <summary>
        /// One set of known game numbers per room. Keys come only from CreateNewDictionary, so a
        /// room value outside that range makes the indexer throw, which DoesHandsExistsInDb logs
        /// and answers as true.
        /// </summary>
        private readonly Dictionary<Rooms, HashNumbers> duplicatesDictionary = new Dictionary<Rooms, HashNumbers>();

        /// <summary>
        /// Serializes DoesHandsExistsInDb, so the lookup, the database merge and the add for one
        /// number happen as a single step.
        /// </summary>
        private readonly object lockObj = new object();

        #endregion Fields

        #region Fields

        private int cashSize;
        private int maxCashSize;

        #endregion Fields

        #region Constructors and Destructors

        public CheckDuplicates()
        {
            this.CreateNewDictionary();
        }

        private void CreateNewDictionary()
        {
            // Math.Max and Math.Min of the enum's largest and smallest values give the upper and
            // lower bounds. The loop adds a key for each integer in between, including values with
            // no named member; for members 1, 2 and 5 it adds keys 1 to 5.
            var maxId = Math.Max(EnumHelper.GetValues<Rooms>().Max(h => (int)h), EnumHelper.GetValues<Rooms>().Min(h => (int)h));
            for (int i = Math.Min(EnumHelper.GetValues<Rooms>().Min(h => (int)h), EnumHelper.GetValues<Rooms>().Max(h => (int)h));
                 i < maxId + 1;
                 i++)
            {
                this.duplicatesDictionary.Add((Rooms)i, new HashNumbers());
            }
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Drops all cached numbers and recreates an empty set per room, as ClearCache does.
        /// </summary>
        public void Reset()
        {
            this.duplicatesDictionary.Clear();
            this.CreateNewDictionary();
        }

        #endregion Public Methods and Operators

        #region Public Properties

        public int CashSize
        {
            get
            {
                return this.cashSize;
            }

            private set
            {
                this.cashSize = value;
            }
        }

        public int MaxCashSize
        {
            get
            {
                return this.maxCashSize;
            }

            set
            {
                this.maxCashSize = value;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Returns true when the number is known for the room and false when it is new, recording a
        /// new number so that a second call with it gives true. Example: cached numbers run from
        /// 100 to 200, so the minimum is 100. Checking 150, which is absent, adds it and returns
        /// false without a query. Checking 50 queries with 50 and 100 and merges the result. It
        /// returns true if 50 is now present; otherwise it adds 50, lowering the minimum to 50, and
        /// returns false.
        /// </summary>
        public bool DoesHandsExistsInDb(Rooms room, long gamenumber)
        {
            lock (this.lockObj)
            {
                try
                {
                    if (!this.duplicatesDictionary[room].Contains(gamenumber))
                    {
                        // Only numbers below the cached minimum reach the database. An empty set
                        // has long.MaxValue as its minimum, so a room's first check queries the
                        // database.
                        if (gamenumber < this.duplicatesDictionary[room].MinValue)
                        {
                            this.AddGamenumbers(
                                                room,
                                                this.DirectDbService.GetGamenmbBetweenAndPrev(
                                                                          room,
                                                                          gamenumber,
                                                                          this.duplicatesDictionary[room].MinValue));
                            if (this.duplicatesDictionary[room].Contains(gamenumber))
                            {
                                return true;
                            }

                            this.duplicatesDictionary[room].Add(gamenumber);
                            return false;
                        }

                        // A number at or above the minimum that is absent from memory is taken as
                        // new without a query.
                        this.duplicatesDictionary[room].Add(gamenumber);
                        return false;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    LogSessions.Import.LogExceptionUnique("in CheckDuplicates.DoesHandsExistsInDb", ex, null, Level.Warning);
                    // Any failure, including an unknown room, is logged and answered as true, so
                    // the hand is treated as already stored.
                    return true;
                }
            }
        }

        public void ClearCache()
        {
            // After this, every room has an empty set again, refilled from the database as hands
            // are checked.
            this.duplicatesDictionary.Clear();
            this.CreateNewDictionary();
        }


        /// <summary>
        /// Forwards to the provider, which cancels the command it holds, if any.
        /// </summary>
        public void CancelCommand()
        {
            this.DirectDbService.CancelCommand();
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Merges loaded numbers into the room's set, skipping ones already present; a null
        /// sequence adds nothing. Enumerating the sequence is what runs the provider's query, so
        /// database errors surface here. They are logged, and the numbers added before the error
        /// stay in place.
        /// </summary>
        private void AddGamenumbers(Rooms room, IEnumerable<long> gamenumbers)
        {
            try
            {
                HashNumbers numbers = this.duplicatesDictionary[room];
                if (gamenumbers != null)
                {
                    foreach (long gamenumber in gamenumbers)
                    {
                        if (!numbers.Contains(gamenumber))
                        {
                            numbers.Add(gamenumber);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogSessions.Import.LogExceptionUnique("in CheckDuplicates.AddGamenumbers", ex, null, Level.Warning);
            }
        }

        #endregion
    }
}

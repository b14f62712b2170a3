/*
 * Tallies finishing places in a fixed array of buckets so that a distribution of tournament
 * results can be shown as percentages. AddPlace records one result and bumps the total, and the
 * Places properties divide a bucket by that total. Places from 11 upward share one bucket, so the
 * array stays at twelve slots whatever place is reported.
 */
using System;
using Placeholders;
using Common;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    public class TournamentsPlacesData
    {
        private const int MaxFinalTablePlace = 11;

        /// <summary>
        /// Indexes 0 to 10 hold their own place, and index 11 holds place 11 and every higher
        /// place.
        /// </summary>
        public int[] PlaceCounts = new int[MaxFinalTablePlace + 1];
        public int TotalPlaces;

        public TournamentsPlacesData AddPlace(int place)
        {
            if (place < 0)
                throw new ArgumentException($"place can't be {place}");
            // Any place at or above 11 is clamped into the last bucket; for example, place 14
            // increments PlaceCounts[11].
            ++PlaceCounts[place < MaxFinalTablePlace ? place : MaxFinalTablePlace];
            ++TotalPlaces;

            return this;
        }

        /// <summary>
        /// Uses the same clamping as AddPlace, so asking for place 20 returns the shared
        /// 11-and-higher count.
        /// </summary>
        public int GetPlaceCount(int place) => PlaceCounts[place < MaxFinalTablePlace ? place : MaxFinalTablePlace];

        /// <summary>
        /// Example: 3 first places out of 20 results gives 3 / 20 * 100 = 15, then passed through
        /// Rounded(1); with no results the percentage is 0 instead of a division by zero.
        /// </summary>
        public double Places1st => TotalPlaces != 0 ? ((double)GetPlaceCount(1) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places2st => TotalPlaces != 0 ? ((double)GetPlaceCount(2) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places3st => TotalPlaces != 0 ? ((double)GetPlaceCount(3) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places4st => TotalPlaces != 0 ? ((double)GetPlaceCount(4) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places5st => TotalPlaces != 0 ? ((double)GetPlaceCount(5) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places6st => TotalPlaces != 0 ? ((double)GetPlaceCount(6) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places7st => TotalPlaces != 0 ? ((double)GetPlaceCount(7) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places8st => TotalPlaces != 0 ? ((double)GetPlaceCount(8) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places9st => TotalPlaces != 0 ? ((double)GetPlaceCount(9) / TotalPlaces * 100).Rounded(1) : 0;
        public double Places10st => TotalPlaces != 0 ? ((double)GetPlaceCount(10) / TotalPlaces * 100).Rounded(1) : 0;
        /// <summary>
        /// Reads the shared last bucket, so it covers place 11 and all places above it.
        /// </summary>
        public double Places11Higher => TotalPlaces != 0 ? ((double)GetPlaceCount(MaxFinalTablePlace) / TotalPlaces * 100).Rounded(1) : 0;
    }
}

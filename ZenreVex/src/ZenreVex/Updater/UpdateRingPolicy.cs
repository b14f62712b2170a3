/*
 * Gives the updater a percentage computed once per process from the first element returned by
 * App.Choices.D.A().
 */
using System;
using UpToYou.Core;

namespace ZenreVex.Updater
{
    public class UpdateRingPolicy: IUpdateRingPolicy
    {
        public int GetPercentage() => _randomPercent.Value;

        /// <summary>
        /// Integer scaling: a first element of 128 gives 128 * 100 / 256 = 50.
        /// </summary>
        private static readonly Lazy<int> _randomPercent = new(() => App.Choices.D.A()[0] * 100 / 256);
    }
}

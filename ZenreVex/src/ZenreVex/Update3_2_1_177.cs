using System;

using Common;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using JalriVo;

namespace ZenreVex
{
    public partial class Update3_2_1_177 : IUpdateStartupHandler
    {
        public string Version => "3.2.1.177";

        /// <summary>
        /// Runs only on the first start of this version; all the filter migration work is done by
        /// UpdateFilters.
        /// </summary>
        public void OnUpdatedFirstRun()
        {
            UpdateFilters();
        }
    }
}

/*
 * Data holder pairing a list of ActionInFilter entries with an ActionsHash string.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex {
    public class ActionInFilterRow {
        public List<ActionInFilter> Actions;
        public string ActionsHash;
    }
}

using System.Collections.Generic;
using dalbeRel;
using ZenreVex.Model;

namespace ZenreVex
{
    /// <summary>
    /// One street of a filter prepared for checking: the action rows that make a case, the rows
    /// that make only an opportunity (last street), and their hashes for a quick lookup.
    /// </summary>
    public class StreetInFilter
    {
        public Streets Street;
        public StreetDetails StreetDetails;
        public bool IsLastStreet;
        public bool HasAction;
        public bool CheckOppsIsNotRequired;
        public List<ActionInFilterRow> ActionsCase = new List<ActionInFilterRow>();
        public List<ActionInFilterRow> ActionsOpp = new List<ActionInFilterRow>();
        public List<string> HitActionHashes = new List<string>();
        public List<string> OppActionHashes = new List<string>();
    }
}

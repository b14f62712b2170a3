/*
 * Hand-strength expression together with its named card cells.
 */
using ZenreVex.Model;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex
{
	public class HandStrengthProxy {
		public Dictionary<string, HandStrengthCardCell> Cells = new Dictionary<string, HandStrengthCardCell>();
		public string Exression;
		public bool IsSingleCellExpression;
		private bool? requiresKnowCards;
		/// <summary>
		/// Computed once from Cells on first read; cells added afterwards do not change it.
		/// </summary>
		public bool RequiresKnowCards => requiresKnowCards ?? (requiresKnowCards = Cells.Values.Any(h => h.RequiresKnowCards)).Value;
	}
}

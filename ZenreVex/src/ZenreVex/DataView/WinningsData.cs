/*
 * Accumulates a player's winnings over hands: one constructor starts from a single HandRecord,
 * Add(HandRecord) folds in more hands, and Add(WinningsData) merges two totals. Money values of
 * non-IsRake hands are divided by 100 and converted into this instance's Currency. Values of
 * IsRake hands are kept as given, in chips. Big-blind totals and HandsCount feed the per-100-hand
 * rates.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using Placeholders;
using System;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Winnings data
	/// </summary>
	public class WinningsData
	{
		/// <summary>Amount won</summary>
		public double AmountWon { get; set; }

		/// <summary>Allin EV</summary>
		public double AllinEv { get; set; }

		/// <summary>Amount won in big blinds</summary>
		public double AmountWonInBB { get; set; }

		/// <summary>Allin EV in big blinds</summary>
		public double AllInEvInBB { get; set; }

		/// <summary>Rake paid</summary>
		public double RakePaid { get; set; }

		/// <summary>Number of hands</summary>
		public int HandsCount { get; set; }

		/// <summary>Amount Units</summary>
		public AmountUnits AmountUnits { get; set; }

		/// <summary>Currency</summary>
		public Currencies Currency { get; set; }

		/// <summary>
		/// Win rate
		/// </summary>
		public double WinRate
		{
			get
			{
				// Empty totals report 0 instead of dividing by zero.
				if (HandsCount <= 0)
				{
					return 0;
				}

				// Big blinds per 100 hands: 15 BB over 600 hands gives 15 * 100 / 600 = 2.5, then
				// Rounded(1).
				return (AmountWonInBB * 100 / HandsCount).Rounded(1);
			}
		}

		/// <summary>
		/// Ev win rate
		/// </summary>
		public double EvWinRate
		{
			get
			{
				if (HandsCount <= 0)
				{
					return 0;
				}

				// Same rate as WinRate, but from all-in EV instead of actual winnings.
				return (AllInEvInBB * 100 / HandsCount).Rounded(1);
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="isTourney">Is tourney</param>
		/// <param name="currency">Currency</param>
		public WinningsData(bool isTourney, Currencies currency)
		{
			// Tournament totals are in chips whatever the currency.
			AmountUnits = isTourney ? AmountUnits.Chip : currency.ToAmountUnits();
			Currency = currency;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="data">Report hand data</param>
		public WinningsData(HandRecord data)
		{
			// For non-IsRake hands, 250 becomes 2.5. IsRake hands keep raw values and record no
			// rake paid.
			AmountWon = data.IsRake ? data.AmountWon : data.AmountWon / 100d;
			RakePaid = data.IsRake ? 0 : data.Cost / 100d;
			AllinEv = data.IsRake ? data.AmountWon + data.Profit : (data.AmountWon + data.Profit) / 100d;
			// Big-blind values divide raw amounts by Stack without the 100 scaling: 250 over Stack
			// 50 gives 5.
			AmountWonInBB = (double)data.AmountWon / data.Stack;
			AllInEvInBB = (double)(data.AmountWon + data.Profit) / data.Stack;
			HandsCount = 1;
			Currency = data.Currency;
			AmountUnits = data.IsRake ? AmountUnits.Chip : Currency.ToAmountUnits();
		}

		/// <summary>
		/// Add report hand data
		/// </summary>
		/// <param name="reportHandData">Report hand data</param>
		public WinningsData Add(HandRecord reportHandData)
		{
			// IsRake amounts are added unconverted; other hands are converted from their own
			// currency into this Currency.
			if (reportHandData.IsRake)
			{
				AmountWon += reportHandData.AmountWon;
				AllinEv += reportHandData.AmountWon + reportHandData.Profit;
			}
			else
			{
				AmountWon += reportHandData.AmountWon.ConvertCurrencies(reportHandData.Currency, Currency) / 100d;
				AllinEv += (reportHandData.AmountWon + reportHandData.Profit).ConvertCurrencies(reportHandData.Currency, Currency) / 100d;
				RakePaid += reportHandData.Cost.ConvertCurrencies(reportHandData.Currency, Currency) / 100d;
			}

			// Ratios to Stack are unit-free, so they are summed without conversion.
			AmountWonInBB += (double)reportHandData.AmountWon / reportHandData.Stack;
			AllInEvInBB += (double)(reportHandData.AmountWon + reportHandData.Profit) / reportHandData.Stack;
			HandsCount++;
			// Returning this lets calls be chained or used in a fold.
			return this;
		}

		/// <summary>
		/// Add data
		/// </summary>
		/// <param name="data">Data</param>
		public WinningsData Add(WinningsData data)
		{

			// Differing units merge only when both are currencies; chips mixed with money throw.
			if (data.AmountUnits != AmountUnits)
			{
				if (data.AmountUnits.IsCurrency() && AmountUnits.IsCurrency())
				{
					AmountWon += data.AmountWon.ConvertCurrencies(data.Currency, Currency);
					RakePaid += data.RakePaid.ConvertCurrencies(data.Currency, Currency);
					AllinEv += data.AllinEv.ConvertCurrencies(data.Currency, Currency);
				}
				else
				{
					throw new InvalidOperationException($"Trying to combine WinningsData in {AmountUnits} with  {data.AmountUnits}");
				}
			}
			else
			{

				AmountWon += data.AmountWon;
				RakePaid += data.RakePaid;
				AllinEv += data.AllinEv;
			}

			// Big-blind sums and hand counts add directly in every accepted case.
			AmountWonInBB += data.AmountWonInBB;
			AllInEvInBB += data.AllInEvInBB;
			HandsCount += data.HandsCount;
			return this;
		}
	}
}

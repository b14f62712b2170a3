/*
 * Moves currency settings between a ConfigCurrencies model and bindable properties. Euro and pound
 * ratios are copied unchanged. The other five rates are held in the model as currency-to-USD and
 * shown here inverted as USD-to-currency: SetModel inverts and rounds them, and GetModel inverts
 * them back. Each setter raises PropertyChanged with its own name so bound views refresh.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	public class ConfigCurrenciesViewModel : ConfigViewModelBase<ConfigCurrencies>
	{
		private List<Currencies> _availableCurrencies;
		private double _euroToUsdRatio;
		private double _pountToUsdRatio;
		private double _usdToIndianRupeeRatio;
		private Currencies _mainCurrency;
		private double _usdToYuanRatio;
		private double _usdToRub;
		private double _usdToUah;
		private double _usdToGel;

		public ConfigCurrenciesViewModel(ConfigCurrencies model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
			this.AvailableCurrencieses = CurrencyExtensions.PossibleMainCurrencies;
		}

		/// <summary>
		/// Inverts each stored rate and rounds it to two decimals. For example, a YuanToUSDRatio of
		/// 0.14 gives 1 / 0.14 = 7.142857..., shown as 7.14. A zero stored rate gives Infinity,
		/// since double division does not throw.
		/// </summary>
		public override void SetModel(ConfigCurrencies model)
		{
			this.EuroToUsdRatio = model.EuroToUsdRatio;
			this.PountToUsdRatio = model.PountToUsdRatio;
			this.MainCurrency = model.MainCurrency;
			this.USDToYuanRatio = Math.Round(1 / model.YuanToUSDRatio, 2);
			this.USDToIndianRupeeRatio = Math.Round(1 / model.RupeeToUsdRatio, 2);
			this.UsdToUah = Math.Round(1 / model.UahToUsdRatio, 2);
			this.UsdToRub = Math.Round(1 / model.RubToUsdRatio, 2);
			this.UsdToGel = Math.Round(1 / model.GelToUsdRatio, 2);
		}

		/// <summary>
		/// Writes the inverse of each shown rate without rounding, so a round trip is not exact:
		/// 7.14 goes back as 1 / 7.14 = 0.140056..., not 0.14. Returns the same model instance it
		/// was given.
		/// </summary>
		public override ConfigCurrencies GetModel(ConfigCurrencies model)
		{
			model.EuroToUsdRatio = this.EuroToUsdRatio;
			model.PountToUsdRatio = this.PountToUsdRatio;
			model.MainCurrency = this.MainCurrency;
			model.YuanToUSDRatio = 1 / this.USDToYuanRatio;
			model.RupeeToUsdRatio = 1 / this.USDToIndianRupeeRatio;
			model.UahToUsdRatio = 1 / this.UsdToUah;
			model.RubToUsdRatio = 1 / this.UsdToRub;
			model.GelToUsdRatio = 1 / this.UsdToGel;
			return model;
		}

		/// <summary>
		/// Filled once in the constructor and raises no change notification, so bindings do not see
		/// a later replacement of the list.
		/// </summary>
		public List<Currencies> AvailableCurrencieses
		{
			get { return this._availableCurrencies; }
			set { this._availableCurrencies = value; }
		}

		public double EuroToUsdRatio
		{
			get { return _euroToUsdRatio; }
			set
			{
				_euroToUsdRatio = value;
				RaisePropertyChanged("EuroToUsdRatio");
			}
		}

		public double PountToUsdRatio
		{
			get { return this._pountToUsdRatio; }
			set
			{
				this._pountToUsdRatio = value;
				RaisePropertyChanged("PountToUsdRatio");
			}
		}

		public double USDToIndianRupeeRatio
		{
			get { return this._usdToIndianRupeeRatio; }
			set
			{
				this._usdToIndianRupeeRatio = value;
				RaisePropertyChanged("USDToIndianRupeeRatio");
			}
		}

		public double USDToYuanRatio
		{
			get { return _usdToYuanRatio; }
			set
			{
				this._usdToYuanRatio = value;
				RaisePropertyChanged("USDToYuanRatio");
			}
		}

		public double UsdToRub
		{
			get { return this._usdToRub; }
			set
			{
				this._usdToRub = value;
				RaisePropertyChanged("UsdToRub");
			}
		}

		public double UsdToUah
		{
			get { return _usdToUah; }
			set
			{
				this._usdToUah = value;
				RaisePropertyChanged("UsdToUah");
			}
		}

		public double UsdToGel
		{
			get { return this._usdToGel; }
			set
			{
				this._usdToGel = value;
				RaisePropertyChanged("UsdToGel");
			}
		}

		public Currencies MainCurrency
		{
			get { return _mainCurrency; }
			set
			{
				_mainCurrency = value;
				this.RaisePropertyChanged("MainCurrency");
			}
		}
	}
}

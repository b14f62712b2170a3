/*
 * Holds currency settings, saved with protobuf to Config\Currencies.cg under the working directory
 * and shared through the lazily loaded singleton I. MainUnits is a static cache of MainCurrency
 * converted to AmountUnits. The static constructor fills it from the loaded singleton and derives
 * it again whenever a SingletonChanged event for this type is published, so readers of MainUnits
 * see the current main currency without converting it themselves.
 */
using System;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ProtoBuf;
using Common;
using Common.CompositeEvents;

namespace ZenreVex.Config
{
    [ProtoContract]
    public class ConfigCurrencies : SingleFileObject<ConfigCurrencies>
    {
        public static AmountUnits MainUnits;

        #region Static

        private static ConfigCurrencies _instance;
        public static ConfigCurrencies I
        {
            // The first read loads from the file, and later reads return that same instance.
            get { return _instance ?? (_instance = new ConfigCurrencies().Load()); }
        }

        static ConfigCurrencies()
        {
            // Accessing any static member, including MainUnits, first runs this constructor, which
            // loads the singleton through I.
            MainUnits = I.MainCurrency.ToAmountUnits();
            // The handler reads MainCurrency from I, not from the event argument.
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigCurrencies>>().Subscribe(ch => MainUnits = ConfigCurrencies.I.MainCurrency.ToAmountUnits());
        }
        #endregion Static

        public ConfigCurrencies()
            : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\Currencies.cg")
        { }

        private double _EuroToUsdRatio = 1.1;
        /// <summary>
        /// The ProtoMember numbers 1 to 8 identify each value in the saved file; changing a number
        /// stops existing files from mapping to that property.
        /// </summary>
        [ProtoMember(1)]
        public double EuroToUsdRatio
        {
            get { return _EuroToUsdRatio; }
            set { _EuroToUsdRatio = value; }
        }

        private double _PountToUsdRatio = 1.4;
        [ProtoMember(2)]
        public double PountToUsdRatio
        {
            get { return _PountToUsdRatio; }
            set { _PountToUsdRatio = value; }
        }

        private Currencies _MainCurrency = Currencies.Dollar;
        [ProtoMember(3)]
        public Currencies MainCurrency
        {
            get { return _MainCurrency; }
            set { _MainCurrency = value; }
        }

        private double _YuanToUSDRatio = 0.15082956259426847;
        [ProtoMember(4)]
        public double YuanToUSDRatio
        {
            get { return _YuanToUSDRatio; }
            set { _YuanToUSDRatio = value; }
        }

        private double _RupeeToUsdRatio = 0.015151515151515152;
        [ProtoMember(5)]
        public double RupeeToUsdRatio
        {
            get { return _RupeeToUsdRatio; }
            set { _RupeeToUsdRatio = value; }
        }

        private double _UahToUsdRatio = 0.038;
        [ProtoMember(6)]
        public double UahToUsdRatio
        {
            get { return _UahToUsdRatio; }
            set { _UahToUsdRatio = value; }
        }

        private double _RubToUsdRatio = 0.016;
        [ProtoMember(7)]
        public double RubToUsdRatio
        {
            get { return _RubToUsdRatio; }
            set { _RubToUsdRatio = value; }
        }

        private double _GelToUsdRatio = 0.41;
        [ProtoMember(8)]
        public double GelToUsdRatio
        {
            get { return _GelToUsdRatio; }
            set { _GelToUsdRatio = value; }
        }

        /// <summary>
        /// These constants equal the initial values of the Rupee, Yuan, Uah, Rub and Gel ratio
        /// fields; EuroToUsdRatio and PountToUsdRatio have no matching constant.
        /// </summary>
        public const double RupeeToUsdRatioEmbeded = 0.015151515151515152;

		public const double YuanToUsdRatioEmbeded = 0.15082956259426847;
		
        public const double UahToUsdRatioRatioEmbeded = 0.038;

        public const double RubToUsdRatioRatioEmbeded = 0.016;

		public const double GelToUsdRatioRatioEmbeded = 0.41;
    }
}

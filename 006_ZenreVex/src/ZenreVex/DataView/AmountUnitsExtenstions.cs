namespace ZenreVex.DataView
{
    public static class AmountUnitsExtenstions
    {
        /// <summary>
        /// Returns the symbol for a currency; units without a symbol fall back to the enum name.
        /// </summary>
        public static string ToAbbreviation(this AmountUnits units)
        {
            if (units == AmountUnits.Dollar)
                return "$";
            if (units == AmountUnits.EUR)
                return "€";
            if (units == AmountUnits.GBP)
                return "£";
            if (units == AmountUnits.RMB)
                return "¥";
            if (units == AmountUnits.INR)
                return "₹";
            if (units == AmountUnits.UAH)
                return "₴";
            if (units == AmountUnits.RUB)
                return "₽";
            if (units == AmountUnits.GEL)
                return "₾";
            if (units == AmountUnits.RDC)
                return "RDC";
            if (units == AmountUnits.CHP)
                return "₹";

            return units.ToString();
        }

        /// <summary>
        /// This set also includes mBTC and mBTCC, which ToAbbreviation has no symbol for.
        /// </summary>
        public static bool IsCurrency(this AmountUnits units)
        {
            return units == AmountUnits.Dollar
                || units == AmountUnits.EUR
                || units == AmountUnits.GBP
                || units == AmountUnits.RMB
                || units == AmountUnits.INR
                || units == AmountUnits.UAH
                || units == AmountUnits.RUB
                || units == AmountUnits.GEL
                || units == AmountUnits.RDC
                || units == AmountUnits.CHP
                || units == AmountUnits.mBTC
                || units == AmountUnits.mBTCC;
        }
    }
}

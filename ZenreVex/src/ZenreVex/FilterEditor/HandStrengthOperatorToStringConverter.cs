/*
 * Turns a HandStrengthOperators value into its localized label from the FilterEditor resources,
 * upper-cased, for display through bindings.
 */
using System;
using System.Globalization;
using static ZenreVex.Properties.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Конвертер оператора в строку
    /// </summary>
    public class HandStrengthOperatorToStringConverter : global::Common.MarkupConverter
    {
        /// <summary>
        /// Отображает класс в свойство
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-enum value fails at this unboxing cast. The culture argument is not
            // used, and ToUpper follows the current culture.
            switch ((HandStrengthOperators)value)
            {
                case HandStrengthOperators.And:
                    return And.ToUpper();
                case HandStrengthOperators.Or:
                    return Or.ToUpper();
                case HandStrengthOperators.Not:
                    return Not.ToUpper();
                case HandStrengthOperators.AndNot:
                    return AndNot.ToUpper();
                case HandStrengthOperators.OrNot:
                    return OrNot.ToUpper();
                default:
                    throw new NotImplementedException();//Должно выбрасываться исключение всегда
            }
        }
    }
}

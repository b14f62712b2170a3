using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.Model
{
    /// <summary>
    /// Builds the readable lines of a filter's parameters (action parameters, hand options) and of
    /// display option ranges. A parameter's title is the resource of its name (without Left/Right)
    /// in Properties.FilterEditor, or the name itself. A Left/Right pair reads as one range, a
    /// lone Left as "≥", a lone Right as an upper bound, any other value as a yes/no condition.
    /// </summary>
    public static class AutoDescriptionHelper
    {
        private const string LeftSuffix = "Left";
        private const string RightSuffix = "Right";

        public static IEnumerable<Run> GetDescription<TKey>(this Dictionary<TKey, double> parameters, Func<KeyValuePair<TKey, double>, string> describe)
        {
            var font = ConfigFilterDescription.I.DetailsFont;
            var byName = parameters.ToDictionary(p => p.Key.ToString(), p => p.Value);
            foreach (var parameter in parameters)
            {
                var name = parameter.Key.ToString();
                string text;
                if (name.EndsWith(RightSuffix) && byName.ContainsKey(BaseName(name) + LeftSuffix))
                {
                    // told together with its Left bound
                    continue;
                }

                if (name.EndsWith(LeftSuffix) && byName.TryGetValue(BaseName(name) + RightSuffix, out var right))
                {
                    text = GetRangeDescription(new Range(parameter.Value, right), BaseName(name), typeof(Properties.FilterEditor));
                }
                else
                {
                    text = describe(parameter);
                }

                if (!string.IsNullOrEmpty(text))
                {
                    yield return new Run(text).WithFontOptions(font);
                }
            }
        }

        public static string GetDescription(KeyValuePair<ActionParameters, double> parameter) => Describe(parameter.Key.ToString(), parameter.Value);

        public static string GetDescription(KeyValuePair<HandOptionParameters, double> parameter) => Describe(parameter.Key.ToString(), parameter.Value);

        /// <summary>
        /// The range with the title that resourcesType holds under name (the name itself if none).
        /// </summary>
        public static string GetRangeDescription(Range range, string name, Type resourcesType)
        {
            return range.GetDescription(GetTitle(name, resourcesType));
        }

        /// <summary>
        /// Puts an alternative action row after an "OR" title; expanded, the row also gets a rule on
        /// its left.
        /// </summary>
        public static Border PackIntoAutoDescriptionORContainer(this FrameworkElement element, bool isExpanded)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new TextBlock { Text = Properties.Common.OrCaps, VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 0, 6, 0) }
                .WithFontOptions(ConfigFilterDescription.I.StreetFont));
            panel.Children.Add(element);
            return new Border
            {
                Child = panel,
                BorderBrush = "#707070".ToBrush(),
                BorderThickness = new Thickness(isExpanded ? 1 : 0, 0, 0, 0),
                Padding = new Thickness(isExpanded ? 6 : 0, 0, 0, 0)
            };
        }

        private static string Describe(string name, double value)
        {
            if (name.EndsWith(LeftSuffix))
            {
                return GetRangeDescription(new Range(value), BaseName(name), typeof(Properties.FilterEditor));
            }

            if (name.EndsWith(RightSuffix))
            {
                return GetRangeDescription(new Range(0, value), BaseName(name), typeof(Properties.FilterEditor));
            }

            var title = GetTitle(name, typeof(Properties.FilterEditor));
            return value != 0 ? title : Properties.Common.Not + title;
        }

        private static string BaseName(string name)
        {
            return name.EndsWith(LeftSuffix) ? name.Substring(0, name.Length - LeftSuffix.Length)
                : name.EndsWith(RightSuffix) ? name.Substring(0, name.Length - RightSuffix.Length)
                : name;
        }

        private static string GetTitle(string name, Type resourcesType)
        {
            var property = resourcesType.GetProperty(name, BindingFlags.Public | BindingFlags.Static);
            return property?.PropertyType == typeof(string) ? (string)property.GetValue(null) ?? name : name;
        }
    }
}

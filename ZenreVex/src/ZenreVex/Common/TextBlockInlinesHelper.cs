/*
 * Lets a TextBlock's content be given as a string of XAML inline markup. Each new value is wrapped
 * in a Span, parsed with XamlReader, and put in place of the TextBlock's inlines.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;

namespace ZenreVex.Common
{
    public class TextBlockInlinesHelper
    {
        public static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.RegisterAttached("FormattedText", typeof(string), typeof(TextBlockInlinesHelper),
                new FrameworkPropertyMetadata(String.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure, OnFormattedTextChanged));

        public static void SetFormattedText(DependencyObject textBlock, string value)
        {
            textBlock.SetValue(FormattedTextProperty, value);
        }

        public static string GetFormattedText(DependencyObject textBlock)
        {
            return (string) textBlock.GetValue(FormattedTextProperty);
        }

        private static void OnFormattedTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = dependencyObject as TextBlock;
            // The property can sit on any object, but only a TextBlock gets inlines.
            if (textBlock == null)
                return;

            // Null becomes an empty string, which yields an empty Span.
            var value = (string) e.NewValue ?? string.Empty;

            // The wrapper declares the WPF presentation namespace, so bare tags such as "Hello
            // <Bold>world</Bold>" parse into a Run followed by a Bold. xml:space="preserve" keeps
            // leading, trailing and repeated spaces.
            value = string.Format("<Span xml:space=\"preserve\" xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">{0}</Span>", value);

            // The old inlines are removed before parsing, so markup that fails to parse leaves the
            // TextBlock empty.
            textBlock.Inlines.Clear();

            using (var reader = XmlReader.Create(new StringReader(value)))
            {
                var span = (Span)XamlReader.Load(reader);
                textBlock.Inlines.Add(span);
            }
        }
    }
}

/*
 * Font settings (size, foreground colour name, bold, underline) kept as a protobuf-serializable
 * value with default, clone, copy and equality helpers. It also defines an attached Value property
 * that links a FontOptionsViewModel to a TextBlock or TextBox. The style is applied at once and
 * again on each PropertyChanged of the model, and the handler is kept in HandlerProperty so it can
 * be detached when the model is replaced.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ProtoBuf;

namespace ZenreVex.Common;

[ProtoContract]
public sealed class FontOptions : ICloneable<FontOptions>, IHasDefault<FontOptions>, IHasIsDefault, IEquatable<FontOptions>
{
    /// <summary>
    /// Starts at 14, the same size Default uses.
    /// </summary>
    private double fontSize = 14;
    [ProtoMember( 1, IsRequired = true )]
    public double FontSize
    {
        get => fontSize;
        set => fontSize = value;
    }

    private string? foreground;
    [ProtoMember( 2 )]
    public string? Foreground
    {
        get => foreground;
        set => foreground = value;
    }

    private bool isBold;
    [ProtoMember( 3 )]
    public bool IsBold
    {
        get => isBold;
        set => isBold = value;
    }

    private bool isUnderlined;
    [ProtoMember( 4 )]
    public bool IsUnderlined
    {
        get => isUnderlined;
        set => isUnderlined = value;
    }

    /// <summary>
    /// These two fields are serialized, but they are not part of Clone, CopyFrom or Equals.
    /// </summary>
    [ProtoMember( 5 )]
    public double UnderlineOffset;
    [ProtoMember( 6 )]
    public double UnderlineOpacity;

    public static FontOptionsViewModel GetValue( DependencyObject obj ) => (FontOptionsViewModel)obj.GetValue( ValueProperty );
    public static void SetValue( DependencyObject obj, FontOptionsViewModel value ) => obj.SetValue( ValueProperty, value );
    public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached( "Value", typeof( FontOptionsViewModel ), typeof( FontOptions ), new PropertyMetadata( null, OnValueChange ) );
    private static readonly DependencyProperty HandlerProperty = DependencyProperty.RegisterAttached( "Handler", typeof( PropertyChangedEventHandler ), typeof( FontOptions ), new PropertyMetadata( null ) );

    private static void OnValueChange( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        // Detaching the handler saved for the old model stops it from restyling this element after
        // the model is replaced.
        if ( e.OldValue is FontOptionsViewModel oldModel && d.GetValue( HandlerProperty ) is PropertyChangedEventHandler oldHandler )
        {
            oldModel.PropertyChanged -= oldHandler;
            d.ClearValue( HandlerProperty );
        }

        // A null new model leaves the element with whatever style was last applied.
        if ( e.NewValue is FontOptionsViewModel model )
        {
            if ( d is TextBlock textBlock )
            {
                UpdateTextBlock( model, textBlock );
                PropertyChangedEventHandler handler = ( s, e ) => UpdateTextBlock( model, textBlock );
                model.PropertyChanged += handler;
                d.SetValue( HandlerProperty, handler );
            }

            if ( d is TextBox t )
            {
                t.SetFontOptions( model );
                PropertyChangedEventHandler handler = ( s, e ) => t.SetFontOptions( model );
                model.PropertyChanged += handler;
                d.SetValue( HandlerProperty, handler );
            }
        }
    }

    private static void UpdateTextBlock( FontOptionsViewModel model, TextBlock textBlock )
    {
        if ( textBlock != null && model != null )
        {
            textBlock.FontSize = model.FontSize;
            // A null Foreground falls back to Default's "LightGray"; the string is parsed by
            // BrushConverter, so it must be text that converter accepts, such as a colour name.
            textBlock.Foreground = (Brush)new BrushConverter().ConvertFromString( model.Foreground ?? Default.Foreground );
            textBlock.FontWeight = model.IsBold ? FontWeights.Bold : FontWeights.Normal;
            if ( model.IsUnderlined )
                textBlock.TextDecorations.Add( TextDecorations.Underline );
            else
                textBlock.TextDecorations.Clear();
        }
    }

    public FontOptions() {}
    public FontOptions( string foreground, int fontsize = 14, bool isBold = false, bool isUnderlined = false )
    {
        Foreground = foreground;
        FontSize = fontsize;
        IsBold = isBold;
        IsUnderlined = isUnderlined;
    }

    /// <summary>
    /// Builds a new instance on each access, so callers can change the result without affecting
    /// later defaults.
    /// </summary>
    public static FontOptions Default => new()
    {
        FontSize = 14,
        Foreground = "LightGray",
        IsBold = false,
        IsUnderlined = false
    };

    /// <summary>
    /// Copies only the four compared properties; the underline offset and opacity stay at zero in
    /// the copy.
    /// </summary>
    public FontOptions Clone() => new()
    {
        FontSize = FontSize,
        Foreground = Foreground,
        IsBold = IsBold,
        IsUnderlined = IsUnderlined
    };

    FontOptions IHasDefault<FontOptions>.Default() => Default;

    /// <summary>
    /// True when the compared fields match Default: size 14 within IsAlmostEqual, "LightGray", not
    /// bold and not underlined.
    /// </summary>
    public bool IsDefault() => Default.Equals( this );

    public bool Equals( FontOptions other ) => FontSize.IsAlmostEqual( other.FontSize ) && Foreground == other.Foreground && IsBold == other.IsBold && IsUnderlined == other.IsUnderlined;

    /// <summary>
    /// Delegates to the target's CopyFrom, so copying in either direction moves the same four
    /// properties.
    /// </summary>
    public void CopyTo( FontOptions other ) => other.CopyFrom( this );

    public void CopyFrom( FontOptions other )
    {
        FontSize = other.FontSize;
        Foreground = other.Foreground;
        IsBold = other.IsBold;
        IsUnderlined = other.IsUnderlined;
    }

    public TextBlock ToTextBlock( BrushCache? brushCache = null )
    {
        return new TextBlock().WithFontOptions( this, brushCache );
    }

    /// <summary>
    /// For example, LightGray at size 14 and bold gives "LightGray; 14; bold;", and underlined
    /// alone gives "LightGray; 14;underlined;".
    /// </summary>
    public override string ToString() => $"{Foreground}; {FontSize};{( IsBold ? " bold;" : null )}{( IsUnderlined ? "underlined;" : null )}";
}

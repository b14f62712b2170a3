/*
 * Lets a binding supply one Paragraph to a FlowDocument: setting the attached Paragraph property
 * runs a callback that clears the document's blocks and adds the new paragraph.
 */
using System.Windows;
using System.Windows.Documents;

namespace ZenreVex.Common;

public class FlowDocumentHelper
{
    #region Paragraph Property

    public static Paragraph GetParagraph( DependencyObject obj )
    {
        return (Paragraph)obj.GetValue( ParagraphProperty );
    }

    public static void SetParagraph( DependencyObject obj, Paragraph value )
    {
        obj.SetValue( ParagraphProperty, value );
    }

    /// <summary>
    /// The default is null, so the callback first runs when a non-null paragraph is set.
    /// </summary>
    public static readonly DependencyProperty ParagraphProperty =
        DependencyProperty.RegisterAttached( "Paragraph", typeof( Paragraph ), typeof( FlowDocumentHelper ), new PropertyMetadata( null, OnParagraphChange ) );

    /// <summary>
    /// Used on a FlowDocument. Each new paragraph replaces every block, so the document shows only
    /// that paragraph.
    /// </summary>
    private static void OnParagraphChange( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        var document = d as FlowDocument;
        document.Blocks.Clear();
        var paragraph = GetParagraph( d );
        // A null paragraph leaves the document with no blocks.
        if ( paragraph != null )
            document.Blocks.Add( paragraph );
    }

    #endregion
}

/*
 * WPF Border that hosts a text cell's content. It swaps its child between a read-only TextBlock
 * and an editable TextBox as the view model's IsInEditMode changes. It caches the
 * TextCellContentViewModel taken from DataContext and follows its alignment and edit-mode changes.
 * Typed text is copied back to the view model whenever a TextBox child is replaced. When
 * DataContext switches from one text view model to another, the old one is detached and receives
 * the text box contents before the new one is attached.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ZenreVex.Common;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public class TextCellContentViewManual : Border
    {
        private TextCellContentViewModel _cellContent;

        /// <summary>
        /// Cached on first read. It is replaced only in OnPropertyChanged, when DataContext
        /// switches between two text view models.
        /// </summary>
        private TextCellContentViewModel CellContent
        {
            get
            {
                if (_cellContent == null)
                {
                    _cellContent = DataContext as TextCellContentViewModel;
                }

                return _cellContent;
            }
        }

        private StatsTableCellViewModel _parentCell;

        private StatsTableCellViewModel ParentCell
        {
            get
            {
                if (_parentCell == null)
                {
                    // Looks two levels up the visual tree and takes that element's DataContext.
                    // The result is cached once it is non-null.
                    _parentCell = (VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(this) as FrameworkElement) as FrameworkElement)
                                  .DataContext as StatsTableCellViewModel;
                }

                return _parentCell;
            }
        }

        /// <summary>
        /// Needs DataContext to already be a TextCellContentViewModel at initialization. It builds
        /// the first child, subscribes to changes and copies the alignments.
        /// </summary>
        protected override void OnInitialized(EventArgs e1)
        {
            base.OnInitialized(e1);

            Unloaded  += OnUnloaded;
            Loaded    += OnLoaded;
            Background = Brushes.Transparent;

            AddView(CellContent.IsInEditMode);

            CellContent.PropertyChanged += OnCellContentModelChanged;

            VerticalAlignment    = CellContent.VerticalAlignment;
            HorizontalAlignment  = CellContent.HorizontalAlignment;
        }

        private void SetCellContentView()
        {
            AddView(CellContent.IsInEditMode);
            CellContent.PropertyChanged += OnCellContentModelChanged;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only a switch between two distinct text view models is handled here; any other
            // DataContext change leaves the cached model and its subscription as they are.
            if (e.Property == DataContextProperty && e.NewValue != e.OldValue && e.OldValue is TextCellContentViewModel && e.NewValue is TextCellContentViewModel)
            {
                var oldContent = e.OldValue as TextCellContentViewModel;
                oldContent.PropertyChanged -= OnCellContentModelChanged;
                if (Child is TextBox oldBox)
                {
                    oldBox.LostFocus -= OnElementLostFocus;
                    // The unsaved text box text goes into the old view model before the child is
                    // dropped, so an edit in progress is kept with the content it belongs to.
                    oldContent.Text = oldBox.Text;
                    Child = null;
                }
                _cellContent = e.NewValue as TextCellContentViewModel;

                SetCellContentView();
            }
        }

        private void OnCellContentModelChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TextCellContentViewModel.HorizontalAlignment))
            {
                HorizontalAlignment = CellContent.HorizontalAlignment;
            }
            else if (e.PropertyName == nameof(TextCellContentViewModel.VerticalAlignment))
            {
                VerticalAlignment = CellContent.VerticalAlignment;
            }
            else if (e.PropertyName == nameof(TextCellContentViewModel.IsInEditMode))
            {
                AddView(CellContent.IsInEditMode);
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            CellContent.PropertyChanged -= OnCellContentModelChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding leaves exactly one subscription, since the handler may still
            // be attached from OnInitialized or an earlier load.
            CellContent.PropertyChanged -= OnCellContentModelChanged;
            CellContent.PropertyChanged += OnCellContentModelChanged;
        }

        /// <summary>
        /// Entering edit mode always builds a new text box. Leaving it shows a TextBlock bound to
        /// Text and the font options, or no child when the text is empty or whitespace.
        /// </summary>
        private void AddView(bool inEditMode = false)
        {
            if (inEditMode)
            {
                TextBoxNoMenu editView = CreateEditView();

                Child = editView;
                editView.Loaded    += OnElementLoaded;
                editView.LostFocus += OnElementLostFocus;
            }
            else
            {
                // Update CellContent.Text in case previous textblock was in IsInEditMode mode so it contains actual information in Child.Text.
                if (Child is TextBox tb)
                {
                    CellContent.Text = tb.Text;
                }
                
                if (!String.IsNullOrWhiteSpace(CellContent.Text))
                {
                    var textBlock = new TextBlock();
                    textBlock.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value"));
                    textBlock.SetBinding(TextBlock.TextProperty, new Binding("Text") { Mode = BindingMode.OneWay });
                    Child = textBlock;
                }
                else
                {
                    Child = null;
                }
            }
        }

        private void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            TextBoxNoMenu element = (TextBoxNoMenu)sender;

            element.Focus();

            // A non-null EditableCharBuf means those characters were already appended to the text
            // by CreateEditView. In that case the caret goes to the end and the buffer is cleared.
            // Otherwise the caret is placed at the character under the mouse, but only when one is
            // found (index 0 or more).
            if (CellContent.EditableCharBuf != null)
            {
                element.CaretIndex = element.Text.Length;
                CellContent.EditableCharBuf = null;
            }
            else
            {
                int cursorPos = element.GetCharacterIndexFromPoint(Mouse.GetPosition(element), true);
                if (cursorPos >= 0)
                {
                    element.CaretIndex = element.GetCharacterIndexFromPoint(Mouse.GetPosition(element), true);
                }
            }
        }

        private void OnElementLostFocus(object sender, RoutedEventArgs e)
        {
            // Ending edit mode makes OnCellContentModelChanged rebuild the child, which copies the
            // box text back and swaps in a text block. The handler then unsubscribes itself.
            CellContent.IsInEditMode = false;
            ((TextBoxNoMenu) sender).LostFocus -= OnElementLostFocus;
        }

        private TextBoxNoMenu CreateEditView()
        {
            // The initial text is the view model's Text followed by EditableCharBuf, if any.
            TextBoxNoMenu textBox = new TextBoxNoMenu
                                    {
                                        Background   = Brushes.Transparent,
                                        Padding      = new Thickness(0),
                                        BorderThickness = new Thickness(0),
                                        Text         = CellContent.Text + CellContent.EditableCharBuf,
                                        TextWrapping = TextWrapping.WrapWithOverflow
                                    };
            
            textBox.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value"));

            textBox.PreviewKeyDown += (s, e) =>
                                      {
                                          // An arrow key pressed with the caret at the end of the
                                          // text moves keyboard focus to the nearest focusable
                                          // ancestor whose DataContext is an IKeyboardScope.
                                          if (e.Key.IsArrow() && textBox.CaretIndex == textBox.Text.Length)
                                          {
                                              UIElement parent = textBox.FindParentsWithDataContext<IKeyboardScope>().FirstOrDefault(p => p.Focusable);

                                              if (parent != null)
                                              {
                                                  Keyboard.Focus(parent);
                                              }
                                          }
                                      };

            textBox.KeyDown += (s, e) =>
                               {
                                   // Ctrl+Enter appends a newline and keeps editing, with the
                                   // caret moved to the end.
                                   if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Return)
                                   {
                                       textBox.Text += "\n";
                                       textBox.CaretIndex = textBox.Text.Length + 1;
                                   }
                                   else if (e.Key == Key.Escape || e.Key == Key.Return)
                                   {
                                       // Escape or plain Enter moves focus to the scope ancestor,
                                       // so the box loses focus and OnElementLostFocus ends edit
                                       // mode. Without such an ancestor, edit mode is ended
                                       // directly.
                                       UIElement parent = textBox.FindParentsWithDataContext<IKeyboardScope>().FirstOrDefault(p => p.Focusable);
                                       if (parent != null)
                                       {
                                           Keyboard.Focus(parent);
                                       }
                                       else
                                       {
                                           CellContent.IsInEditMode = false;
                                       }
                                   }
                               };

            return textBox;
        }
    }
}

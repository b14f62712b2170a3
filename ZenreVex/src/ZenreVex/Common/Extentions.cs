/*
 * Small WPF helpers: an event-args type carrying a vertical and horizontal alignment pair, a
 * hyperlink that opens one of two URLs depending on the configured language, a wrapper that pairs
 * an entity with a selection flag and reports flag changes to an observer, and an attached
 * property that makes an element focusable, focuses it on mouse down and hands its unhandled key
 * presses to an IKeyboardScope. The types do not call each other; only KeyboardScopeHelper keeps
 * shared static state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Common;
using ZenreVex.Config;
using ZenreVex.Hud;

namespace ZenreVex.Common
{
    /// <summary>
    /// The fields are public and writable, so a handler can change the pair after it is raised.
    /// </summary>
    public class AlignmentDialogChangedEventArgs : EventArgs 
    {
        public VerticalAlignment VerticalAlignment;
        public HorizontalAlignment HorizontalAlignment;

        public AlignmentDialogChangedEventArgs(VerticalAlignment vertical, HorizontalAlignment horizontal) 
        {
            VerticalAlignment = vertical;
            HorizontalAlignment = horizontal;
        }
    }

    public class LocalizedHyperLinkControl : Hyperlink
    {
        public static readonly DependencyProperty UrlRuProperty =
        DependencyProperty.Register("UrlRu", typeof(string), typeof(LocalizedHyperLinkControl));

        public string UrlRu
        {
            get { return (string)GetValue(UrlRuProperty); }
            set { SetValue(UrlRuProperty, value); }
        }

        public static readonly DependencyProperty UrlEnProperty =
        DependencyProperty.Register("UrlEn", typeof(string), typeof(LocalizedHyperLinkControl));

        public string UrlEn
        {
            get { return (string)GetValue(UrlEnProperty); }
            set { SetValue(UrlEnProperty, value); }
        }

        protected override void OnClick()
        {
            // The language is read at click time. Only Русский selects UrlRu, and every other
            // language uses UrlEn.
            var link = (ConfigLanguage.Instance.Language == Languages.Русский ? UrlRu : UrlEn);
            // If the selected URL is null, the click does nothing.
            if (link != null)
                System.Diagnostics.Process.Start(link);
        }
    }

    public class SelectableEntityViewModel<T> : ObservableObject
    {
        private readonly ISelectableEntityViewModelObserver<T> _observer;

        /// <summary>
        /// The Entity setter raises no change notification; only IsSelected does.
        /// </summary>
        private T _entity;
        public T Entity {
            get => _entity;
            set => _entity = value;
        }

        private bool _isSelected;

        public SelectableEntityViewModel(T entity, bool isSelected, ISelectableEntityViewModelObserver<T> observer) {
            // IsSelected is assigned before _observer, so the initial value never reaches the
            // observer. Because _isSelected starts false, passing false raises no notification at
            // all.
            IsSelected = isSelected;
            Entity = entity;
            _observer = observer;
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value; 
                    // The observer is called only on a real change, and before the "IsSelected"
                    // property notification.
                    _observer?.OnSelectedChanged(this);
                    RaisePropertyChanged("IsSelected");
                }
            }
        }
    }

    public class KeyboardScopeHelper {
        /// <summary>
        /// The change callback attaches the mouse and key handlers to the element that receives the
        /// value.
        /// </summary>
        public static readonly DependencyProperty KeyboardScopeProperty =
            DependencyProperty.RegisterAttached("KeyboardScope", typeof(IKeyboardScope), typeof(KeyboardScopeHelper),
                new PropertyMetadata(null, OnKeyboardScopePropertyChanged));

        /// <summary>
        /// MouseDown bubbles with one args instance along the whole route. Remembering the last
        /// instance means only the first element reached, which is the innermost one with a scope,
        /// takes focus; its ancestors ignore the same event.
        /// </summary>
        private static MouseButtonEventArgs previousEvent;

        public static IKeyboardScope GetKeyboardScope(DependencyObject obj) {
            return (IKeyboardScope) obj.GetValue(KeyboardScopeProperty);
        }

        public static void SetKeyboardScope(DependencyObject obj, IKeyboardScope value) {
            obj.SetValue(KeyboardScopeProperty, value);
        }

        private static void OnKeyboardScopePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Handlers are added only for a non-null value and are never removed. Setting a second
            // non-null value subscribes the handlers again.
            if (e.NewValue != null) {
                var uiElement = (UIElement) d;
                // The element must be focusable, or Keyboard.Focus in OnMouseDown cannot move
                // focus to it and it will not receive KeyDown.
                uiElement.Focusable = true;
                uiElement.MouseDown += OnMouseDown;
                uiElement.KeyDown += OnKeyboardDown;
            }
        }

        private static void OnMouseDown(object sender, MouseButtonEventArgs e) {
            if (e != previousEvent) {
                previousEvent = e;
                Keyboard.Focus((UIElement) sender);
            }
        }

        private static void OnKeyboardDown(object sender, KeyEventArgs e) {
            // An inner scope that already handled the key stops the outer scopes from seeing it,
            // so with nested scopes the innermost one that accepts the key wins.
            if (e.Handled) {
                return;
            }

            // Keys typed into a TextBox stay with the text box and do not reach the scope.
            if (e.OriginalSource is TextBox) {
                return;
            }

            var uiElement = (UIElement) sender;
            // The scope is read from the element the handler is attached to, not from the original
            // source of the key.
            var hudSettingsKeyboardScope = GetKeyboardScope(uiElement);
            if (hudSettingsKeyboardScope.OnKeyPressed(e)) {
                e.Handled = true;
            }
        }
    }

}

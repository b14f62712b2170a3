/*
 * Lets callers attach or remove preview mouse-down handlers and raise routed events on either a
 * UIElement or a ContentElement through one type. Each instance wraps the single element passed to
 * its constructor and dispatches to whichever field is set.
 */
using System.Windows;
using System.Windows.Input;

namespace Common.Infrastracture {
	public class UIContentElementAdapter {
		private UIElement _uiElement;
		private ContentElement _contentElement;

		public DependencyObject Element {
			// Returns whichever field is set; if the constructor got null, Element is null and the
			// methods below do nothing.
			get { return (DependencyObject) _uiElement ?? _contentElement; }
		}

		public UIContentElementAdapter(UIElement uiElement) {
			_uiElement = uiElement;
		}

		public UIContentElementAdapter(ContentElement contentElement) {
			_contentElement = contentElement;
		}

		public void AddPreviewMouseDown(MouseButtonEventHandler handler) {
			if (_uiElement != null) { _uiElement.PreviewMouseDown += handler; } else if (_contentElement != null) { _contentElement.PreviewMouseDown += handler; }
		}

		public void RemovePreviewMouseDown(MouseButtonEventHandler handler) {
			if (_uiElement != null) { _uiElement.PreviewMouseDown -= handler; } else if (_contentElement != null) { _contentElement.PreviewMouseDown -= handler; }
		}

		public void RaiseEvent(RoutedEventArgs args) {
			if (_uiElement != null) { _uiElement.RaiseEvent(args); } else if (_contentElement != null) { _contentElement.RaiseEvent(args); }
		}
	}
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
	/// <summary>
	/// Dependency property that when set to true will attach handler to
	/// <see cref="FrameworkElement.PreviewMouseDown"/> and set the <see cref="FrameworkElement.IsFocused"/> to true for
	/// the element and false for the element that was previously set to focus. This property is group based,
	/// meaning that only the controls within same FocusGroup will un/focus one another.
	/// </summary>
	public class Focusable
	{
		/// <summary>
		/// Holds the reference to the framework control for on a group of controls based on the FocusGroup name.
		/// </summary>
		static Dictionary<string, FrameworkElement> focusedControls = new Dictionary<string, FrameworkElement>();
		public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
				"Enabled", typeof(bool), typeof(Focusable), new PropertyMetadata(false, EnabledChanged));

		public static readonly DependencyProperty FocusGroupProperty = DependencyProperty.RegisterAttached(
				"FocusGroup", typeof(string), typeof(Focusable), new PropertyMetadata(string.Empty));
		
		public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
				"IsFocused", typeof(bool), typeof(Focusable), new PropertyMetadata(false, IsFocusedChanged));

		/// <summary>
		/// Gets the value for the Enabled dependency property.
		/// </summary>
		/// <remarks>
		/// If set to true will attach handlers to the object and depending on its groups will un/focus controls.
		/// </remarks>
		public static bool GetEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnabledProperty);
		}

		/// <summary>
		/// Sets the value for the <see cref="EnabledProperty"/>.
		/// </summary>
		public static void SetEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(EnabledProperty, value);
		}

		/// <summary>
		/// Gets the value for the <see cref="FocusGroupProperty"/> attached dependency property.
		/// </summary>
		/// <remarks>
		/// Only <see cref="FrameworkElement"/> with the same focus group name will be affected by the object's
		/// attached handler.
		/// </remarks>
		public static string GetFocusGroup(DependencyObject obj)
		{
			return (string)obj.GetValue(FocusGroupProperty);
		}

		/// <summary>
		/// Sets the value for the <see cref="FocusGroupProperty"/>.
		/// </summary>
		public static void SetFocusGroup(DependencyObject obj, string value)
		{
			obj.SetValue(FocusGroupProperty, value);
		}

		/// <summary>
		/// Gets the value for the <see cref="IsFocusedProperty"/>.
		/// </summary>
		public static bool GetIsFocused(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsFocusedProperty);
		}

		/// <summary>
		/// Sets the value for the <see cref="IsFocusedProperty"/>.
		/// </summary>
		public static void SetIsFocused(DependencyObject obj, bool value)
		{
			obj.SetValue(IsFocusedProperty, value);
		}

		/// <summary>
		/// Runs when the <see cref="EnabledProperty"/> changes.
		/// </summary>
		static void EnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The direct cast throws InvalidCastException if Enabled is attached to something that
			// is not a FrameworkElement.
			var element = (FrameworkElement)d;
			if ((bool)e.NewValue)
			{
				element.PreviewMouseDown += Element_PreviewMouseDown;
			}
		}

		/// <summary>
		/// Runs when the <see cref="Focusable.IsFocusedProperty"/> changes.
		/// </summary>
		static void IsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var element = d as FrameworkElement;
			// Setting IsFocused directly, from code or XAML, also updates the group's entry.
			// Unlike a click, setting it to true does not clear the element previously selected in
			// that group.
			if ((bool)e.NewValue)
			{
				SetFocus(element);
			}
			else
			{
				ResetFocus(element);
			}
		}

		/// <summary>
		/// Runs when the <see cref="FrameworkElement.PreviewMouseDown"/> is raised.
		/// </summary>
		static void Element_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			var element = sender as FrameworkElement;
			var focusGroup = GetFocusGroup(element);
			var previouslyFocusedControl = focusedControls.GetValue(focusGroup);
			// Clicking the element that is already selected leaves everything unchanged. The event
			// is not marked handled, so the click still reaches the element.
			if (Equals(previouslyFocusedControl, element))
			{
				return;
			}
			else if (!Equals(previouslyFocusedControl, element) && previouslyFocusedControl != null)
			{
				// reset focus to false for the previous control.
				ResetFocus(previouslyFocusedControl);
			}

			// set focus true for current control
			SetFocus(element);
		}

		/// <summary>
		/// Sets <see cref="FrameworkElement.IsFocused"/> to true and adds the current control to the dictionary.
		/// <remarks>If a control of the same group exists in the dictionary, the reference is replaced with the current control.</remarks>
		/// </summary>
		static void SetFocus(FrameworkElement element)
		{
			var focusGroup = GetFocusGroup(element);
			// The element is marked before it is stored as the group's selection.
			SetIsFocused(element, true);
			// SetIsFocused raises IsFocusedChanged, which calls SetFocus again. The nested call
			// stops because the value is already true and no further change is raised, so the
			// dictionary entry is written twice with the same element.
			focusedControls.AddOrSet(focusGroup, element);
		}

		/// <summary>
		/// Sets the <see cref="FrameworkElement.IsFocused"/> to false and removes the control from the dictionary.
		/// </summary>
		static void ResetFocus(FrameworkElement element)
		{
			var focusGroup = GetFocusGroup(element);
			SetIsFocused(element, false);
			focusedControls.RemoveIfExists(focusGroup);
		}
	}
}

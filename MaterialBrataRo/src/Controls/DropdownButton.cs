/*
 * Implements a templated control that shows selected content and opens a popup of dropdown
 * content, kept in step with a toggle button. The IsOpened property and the template's popup
 * mirror each other: a change to IsOpened sets Popup.IsOpen, and the popup's Opened and Closed
 * events write back to IsOpened. Two public flags record which side started a change, so the other
 * side's handler skips echoing it back. Checking or unchecking the toggle opens or closes the
 * popup.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MaterialBrataRo.Controls;

public class DropdownButton : Control
{
    /// <summary>
    /// Looked up by template part name on every access; it is null before the template is applied
    /// or when the template has no part with that name.
    /// </summary>
    private Popup? Popup => (Popup?)GetTemplateChild("PART_Popup");
    private ToggleButton? ToggleButton => (ToggleButton?)GetTemplateChild("PART_ToggleButton");

    static DropdownButton()
    {
        // Makes the control take its default style, and so its template with the named parts, from
        // a style keyed on this type.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DropdownButton), new FrameworkPropertyMetadata(typeof(DropdownButton)));
    }

    public static readonly DependencyProperty SelectedContentProperty = DependencyProperty.Register(
        nameof(SelectedContent), typeof(UIElement),
        typeof(DropdownButton), new PropertyMetadata(null)
    );

    public static readonly DependencyProperty DropdownContentProperty = DependencyProperty.Register(
        nameof(DropdownContent), typeof(UIElement),
        typeof(DropdownButton), new PropertyMetadata(null)
    );

    /// <summary>
    /// Defaults to false; the change callback pushes each new value onto the template's popup.
    /// </summary>
    public static readonly DependencyProperty IsOpenedProperty = DependencyProperty.Register(
        nameof(IsOpened), typeof(bool),
        typeof(DropdownButton), new PropertyMetadata(false, OnIsOpenedChanged)
    );

    public static readonly DependencyProperty PopupStyleProperty = DependencyProperty.Register(
        nameof(PopupStyle), typeof(Style),
        typeof(DropdownButton), new PropertyMetadata(null)
    );

    public static readonly DependencyProperty IsSelectedContentUnderlinedProperty = DependencyProperty.Register(
        nameof(IsSelectedContentUnderlined), typeof(bool),
        typeof(DropdownButton), new PropertyMetadata(true)
    );

    public static readonly DependencyProperty ToggleButtonStyleProperty = DependencyProperty.Register(
        nameof(ToggleButtonStyle), typeof(Style),
        typeof(DropdownButton), new PropertyMetadata(null)
    );

    public static readonly DependencyProperty IsDropDownButtonEnabledProperty = DependencyProperty.Register(
        nameof(IsDropDownButtonEnabled), typeof(bool),
        typeof(DropdownButton), new PropertyMetadata(true)
    );

    /// <summary>
    /// True only while a popup Opened or Closed handler writes IsOpened, so OnIsOpenedChanged does
    /// not set Popup.IsOpen again.
    /// </summary>
    public bool IsHandlingPopupOpenedEvent = false;
    /// <summary>
    /// True only while OnIsOpenedChanged sets Popup.IsOpen, so the popup's Opened and Closed
    /// handlers do not write IsOpened back.
    /// </summary>
    public bool IsHandlingIsOpendChangedEven = false;

    public UIElement SelectedContent
    {
        get => (UIElement)GetValue(SelectedContentProperty);
        set => SetValue(SelectedContentProperty, value);
    }

    public UIElement DropdownContent
    {
        get => (UIElement)GetValue(DropdownContentProperty);
        set => SetValue(DropdownContentProperty, value);
    }

    public bool IsOpened
    {
        get => (bool)GetValue(IsOpenedProperty);
        set => SetValue(IsOpenedProperty, value);
    }

    public Style PopupStyle
    {
        get => (Style)GetValue(PopupStyleProperty);
        set => SetValue(PopupStyleProperty, value);
    }

    public bool IsSelectedContentUnderlined
    {
        get => (bool)GetValue(IsSelectedContentUnderlinedProperty);
        set => SetValue(IsSelectedContentUnderlinedProperty, value);
    }

    public Style ToggleButtonStyle
    {
        get => (Style)GetValue(ToggleButtonStyleProperty);
        set => SetValue(ToggleButtonStyleProperty, value);
    }

    public bool IsDropDownButtonEnabled
    {
        get => (bool)GetValue(IsDropDownButtonEnabledProperty);
        set => SetValue(IsDropDownButtonEnabledProperty, value);
    }

    public static void OnIsOpenedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var dropdownButton = (DropdownButton?)d;

        // With no popup yet, the new value is only stored on the property.
        if (dropdownButton is not null && dropdownButton.Popup is not null &&
            !dropdownButton.IsHandlingPopupOpenedEvent)
        {
            dropdownButton.IsHandlingIsOpendChangedEven = true;
            // Example: setting IsOpened to true opens the popup and raises Opened, whose handler
            // sees this flag and leaves IsOpened alone.
            dropdownButton.Popup.IsOpen = (bool)e.NewValue;
            dropdownButton.IsHandlingIsOpendChangedEven = false;
        }
    }


    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // Read once here and captured by all four handlers below.
        var popup = Popup;

        // The IsOpen checks keep the toggle from setting the popup to the state it already has.
        ToggleButton.Checked += (s, e) =>
        {
            if (popup is not null && !popup.IsOpen)
            {
                popup.IsOpen = true;
            }
        };

        ToggleButton.Unchecked += (s, e) =>
        {
            if (popup is not null && popup.IsOpen)
            {
                popup.IsOpen = false;
            }
        };

        // Reports an opening that did not come from IsOpened, such as one from the toggle, back to
        // IsOpened; the flag stops OnIsOpenedChanged from setting the popup again.
        popup.Opened += (s, e) =>
        {
            if (!IsHandlingIsOpendChangedEven)
            {
                IsHandlingPopupOpenedEvent = true;
                IsOpened = true;
                IsHandlingPopupOpenedEvent = false;
            }
        };

        popup.Closed += (s, e) =>
        {
            if (!IsHandlingIsOpendChangedEven)
            {
                IsHandlingPopupOpenedEvent = true;
                IsOpened = false;
                IsHandlingPopupOpenedEvent = false;
            }
        };
    }
}

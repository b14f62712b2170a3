/*
 * Attaches a statistics popup to a UI element when the assignable source carries a nonzero
 * assigned popup id. Configuration picks the trigger: a click handler from StatPopupFactory, or a
 * PopupTreeController that calls GetPopup on hover. The hover delay depends on whether the context
 * is read-only. Both paths give the factory the context run through Apply with setters that make
 * it writable and pinned.
 */
using System;
using System.Windows;
using ZenreVex.Config;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView.LogicalTree.Helpers
{
    public class AssignPopupHelper : IAssignPopupHelper
    {
        private readonly IPopupAssignable popupAssignable;
        private readonly StatisticsViewData data;
        private readonly ViewState context;

        /// <summary>
        /// Null arguments are rejected here so AssignPopup and GetPopup can use the fields without
        /// checks.
        /// </summary>
        public AssignPopupHelper(IPopupAssignable popupAssignable, StatisticsViewData data, ViewState context)
        {
            if (popupAssignable == null)
                throw new ArgumentNullException(nameof(popupAssignable));
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            this.popupAssignable = popupAssignable;
            this.data = data;
            this.context = context;
        }

        public void AssignPopup(FrameworkElement element)
        {
            // An id of 0 counts as no popup even when IsPopupAssigned is true, so nothing is
            // attached.
            if (popupAssignable.IsPopupAssigned && popupAssignable.AssignedPopupId != 0)
            {
                if (ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
                    StatPopupFactory.AttachStatPopupOnClick(element, popupAssignable.AssignedPopupId, data, 
                        context.Apply(new Action<ViewState>[] { c => c.IsReadOnly = false, c => c.IsPinned = true }));
                else
                    new PopupTreeController(element, GetPopup, ConfigStatsPopupGeneral.HoverDelay(context.IsReadOnly));
            }
        }

        Window GetPopup()
        {
            if (context.IsReadOnly && ConfigHudGeneral.I.DisablePopups)
                return null;
            return StatPopupFactory.GetPopup(popupAssignable.AssignedPopupId, data, context.Apply(new Action<ViewState>[] { c => c.IsReadOnly = false, c => c.IsPinned = true }));
        }
    }
}

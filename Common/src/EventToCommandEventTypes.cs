/*
 * Names four UI input events: three mouse events and focus loss.
 */
namespace Common {
	public enum EventToCommandEventTypes {
		MouseEnter,
		MouseLeftButtonDown,
		MouseLeave,
		LostFocus
	}
}
